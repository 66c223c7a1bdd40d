/*
 * Runs VirtualProcessingWorker through a shift of sale, cancel, sale and refund, then checks the
 * journal order, the reports and the day totals.
 */
using Sydatra.Hardware.Processing;
using Xunit;

namespace Sydatra.Hardware.Tests.Processing
{
    public class VirtualProcessingWorkerTests
    {
        [Fact]
        public async Task ShiftOfOperationsEndsInClosedDayWithTotals()
        {
            using var worker = new VirtualProcessingWorker();
            await worker.Login();
            var sale = await worker.Sell(1500, await worker.PreAuth(1500));
            Assert.Contains("SUM: 15.00", sale.Checks[0]);
            await worker.CancelSell(sale.TransactionId, 1500);
            var second = await worker.Sell(700, await worker.PreAuth(700));
            var refund = await worker.Return(second.TransactionId, 700);
            // A refund gets its own transaction id, which the detailed report lists.
            Assert.NotEqual(second.TransactionId, refund.TransactionId);

            var journal = (await worker.GetJournal()).ToList();
            Assert.Equal(new[] { ProcessingJournalRecordType.Sell, ProcessingJournalRecordType.Cancel, ProcessingJournalRecordType.Sell, ProcessingJournalRecordType.Return },
                journal.Select(r => r.Type).ToArray());
            Assert.Equal(sale.TransactionId, worker.GetTransactionId(journal[0]));
            Assert.Contains((await worker.GetDetailedReport()), l => l.Contains(refund.TransactionId));
            // Both sales count, 1500 + 700 = 2200 shown as 22.00, even though the first was
            // cancelled.
            Assert.Contains("Sell: 2 22.00", await worker.GetReport());

            var day = await worker.Encashment();
            var sells = day.Transactions.Single(t => t.Type == "Sell");
            Assert.Equal((2, 2200), (sells.Count, sells.Amount));
            // The day totals match the report in minor units, and the journal is empty after the
            // day close.
            Assert.Empty(await worker.GetJournal());
        }
    }
}

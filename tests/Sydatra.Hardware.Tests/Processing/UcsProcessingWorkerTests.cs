/*
 * Runs UcsProcessingWorker through a full shift and through failing terminals, checking slips, the
 * PIN line of MessageChanged, reports and day totals. The terminal's behaviour is switched by a
 * some.sfg file in the working directory. That file is written before a call and deleted in a
 * finally, so later tests get a normal terminal. Each worker is disposed by using at the end of
 * its test.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Sydatra.Hardware.Processing;
using Sydatra.Hardware.Properties;
using Xunit;

namespace Sydatra.Hardware.Tests.Processing
{
    // Through the ucs_ms stand-in (stubs/native/ucs_ms.c); the worker pauses 10 s after each transaction.
    public class UcsProcessingWorkerTests
    {
        [Fact]
        public async Task ShiftFromLoginToClosedDay()
        {
            using var worker = new UcsProcessingWorker(NullLoggerFactory.Instance);
            var messages = new List<string>();
            worker.MessageChanged += (_, e) => messages.Add(e.Pin);
            await worker.Login();

            var sale = await worker.Sell(1500, await worker.PreAuth(1500));
            // TransactionId holds parts joined by ';'. The first part appears in the detailed
            // report, and the other three must match the values the terminal sends.
            var id = sale.TransactionId.Split(';');
            Assert.Equal(new[] { "411111******1111", "40817810000000000001", "0012345678" }, id.Skip(1));
            Assert.Contains("SUM 15.00", sale.Checks[0]);
            Assert.Contains(Resources.EnterPIN, messages);
            Assert.Contains("APPROVED", messages);

            // The 400 refund is partial; CurrentShiftReturn then reverses the full 1500 sale.
            var refund = await worker.Return(sale.TransactionId, 400);
            Assert.Contains("REFUND", refund.Checks[0]);
            await worker.CurrentShiftReturn(sale.TransactionId, 1500);
            Assert.Contains("9 1 1500", await worker.GetReport());
            Assert.Contains($"0 {id[0]} 1500", await worker.GetDetailedReport());

            var day = await worker.Encashment();
            // The day close lists each operation once: sale 1500, credit 400 and reversal 1500.
            // Afterwards the detailed report is back to 0 0 0.
            Assert.Equal(new[] { (Resources.Sale, 1, 1500), (Resources.Credit, 1, 400), (Resources.ReversalOfSale, 1, 1500) },
                day.Transactions.Select(t => (t.Type, t.Count, t.Amount)));
            Assert.Contains("0 0 0", await worker.GetDetailedReport());

            // A terminal out of paper answers login with status '2'.
            File.WriteAllText("some.sfg", "paper=0");
            try
            {
                var ex = await Assert.ThrowsAsync<ProcessingException>(() => worker.Login());
                Assert.Equal(Resources.PaperEnded, ex.Message);
            }
            finally
            {
                File.Delete("some.sfg");
            }
        }

        [Fact]
        public async Task LoginToATerminalThatKeepsAskingForLoginFailsAfterTheSecondAttempt()
        {
            using var worker = new UcsProcessingWorker(NullLoggerFactory.Instance);
            File.WriteAllText("some.sfg", "online=0");
            try
            {
                var login = worker.Login();
                // WhenAny with a 60 s delay bounds the wait, so a login that never ends fails the
                // test instead of hanging it.
                Assert.Same(login, await Task.WhenAny(login, Task.Delay(60000)));
                // ThrowsAnyAsync also accepts types derived from ProcessingException.
                var ex = await Assert.ThrowsAnyAsync<ProcessingException>(() => login);
                Assert.Equal(Resources.LoginFailed, ex.Message);
            }
            finally
            {
                File.Delete("some.sfg");
            }
        }

        [Fact]
        public async Task CancelledSaleCannotBeCancelledAgainAndDeclinedSaleThrows()
        {
            using var worker = new UcsProcessingWorker(NullLoggerFactory.Instance);
            var sale = await worker.Sell(2000, await worker.PreAuth(2000));
            var cancel = await worker.CancelSell(sale.TransactionId, 2000);
            Assert.Contains("CANCEL", cancel.Checks[0]);
            // The cancelled sale is no longer found, which gives code 25 with the terminal's text.
            var again = await Assert.ThrowsAsync<ProcessingException>(() => worker.CancelTransaction(sale.TransactionId, 2000));
            Assert.Equal("25: NO ORIGINAL", again.Message);
            // 20000000 is 200000.00 in minor units, and the terminal declines it with code 51.
            var declined = await Assert.ThrowsAsync<ProcessingException>(() => worker.Sell(20000000, new PreAuthResult { Amount = 20000000 }));
            Assert.Equal(ProcessingExceptionReason.TerminalError, declined.ProcessingExceptionReason);
            Assert.Equal("51: DECLINED", declined.Message);
        }
    }
}

/*
 * Drives SbpRaifProcessingWorker against a RaifSbpServer built with the same secret and QR id.
 * xUnit makes a new class instance per test, so each test gets its own server. A sale runs in the
 * background while a helper tries to pay its QR on the server. The tests then check the order id,
 * the slip and the refund.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Sydatra.Hardware.Processing;
using Sydatra.Hardware.Properties;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Sbp
{
    public class SbpRaifTests
    {
        private const string Secret = "secret-key", Qr = "AD489951XZX2941K7ZMM8DAF115Q8S9G";

        private readonly RaifSbpServer _server = new RaifSbpServer(Secret, Qr);

        private async Task<SbpRaifProcessingWorker> LoggedIn()
        {
            var worker = new SbpRaifProcessingWorker(_server.BaseAddress, Secret, "T1", "Касса 1", "MA0000000001",
                "40702810500000000045", Qr, 1, NullLoggerFactory.Instance);
            await worker.Login();
            return worker;
        }

        /// <summary>
        /// Polls every 200 ms until payer returns true or the sale ends on its own, as when the
        /// order expires. The sale task is then awaited so that its result or exception surfaces.
        /// </summary>
        private async Task<TransactionResponse> Sell(SbpRaifProcessingWorker worker, int amount, Func<string, bool> payer)
        {
            var sell = worker.Sell(amount, new PreAuthResult { Amount = amount });
            while (!payer(Qr) && !sell.IsCompleted)
                await Task.Delay(200);
            return await sell;
        }

        [Fact]
        public async Task SellBindsTheDraftQrCreatesAnOrderAndPrintsThePayment()
        {
            var worker = await LoggedIn();

            var sale = await Sell(worker, 1234, _server.Pay);

            // TransactionId is the order id followed by a single ':', which TrimEnd removes.
            var order = sale.TransactionId.TrimEnd(':');
            Assert.Equal(order + ":", sale.TransactionId);
            var slip = Assert.Single(sale.Checks);
            Assert.Contains("OrderID: " + order, slip);
            Assert.Contains(string.Format(Resources.SlipSumm, 12.34m), slip);
        }

        [Fact]
        public async Task ReturnWaitsForTheRefundToComplete()
        {
            var worker = await LoggedIn();
            var sale = await Sell(worker, 2500, _server.Pay);

            var refund = await worker.Return(sale.TransactionId, 2500);

            // The refund id is the sale's id with the refund's own id appended after the ':'.
            Assert.StartsWith(sale.TransactionId, refund.TransactionId);
            var slip = Assert.Single(refund.Checks);
            Assert.Contains("RefundID: " + refund.TransactionId.Substring(sale.TransactionId.Length), slip);
            Assert.Contains(string.Format(Resources.SlipLinePay, Resources.SlipReturn), slip);
        }

        [Fact]
        public async Task ExpiredOrderFailsWithItsError()
        {
            var worker = await LoggedIn();

            var error = await Assert.ThrowsAsync<ProcessingException>(() => Sell(worker, 1000, _server.Expire));

            Assert.Equal(Resources.PaymentWasExpired, error.Message);
        }
    }
}

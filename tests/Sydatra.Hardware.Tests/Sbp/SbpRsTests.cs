/*
 * Drives SbpRsProcessingWorker against an RsSbpServer that checks refund signatures with the
 * public key from RsCertificates. RsCertificates writes the worker's certificate folder once per
 * test run. A sale is started and its QR code is paid on the server by polling. The tests then
 * check the slip, the messages, a refund made only once, and cancellation after activation. The
 * client certificate is valid for 10 days, and the first message is expected to warn that it
 * expires. The unpaid-timeout case sits in its own class and reuses the login, QR id and worker
 * factory made internal here.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Sydatra.Hardware.Processing;
using Sydatra.Hardware.Properties;
using Sydatra.Hardware.SbpRs;
using Sydatra.Hardware.SbpRs.Http;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Sbp
{
    public class SbpRsTests
    {
        internal const string Login = "kiosk-login", Qrc = "AS1F003P5KTMEEKJ9IEAS042O57MSS6B";

        internal static SbpRsProcessingWorker Worker(RsSbpServer server) => new SbpRsProcessingWorker(server.BaseAddress,
            Login, "T0000001", "MA0000000001", "40802810000000000001", Qrc, 1, NullLoggerFactory.Instance);

        /// <summary>
        /// Loops every 200 ms until server.Pay accepts the payment or the sale finishes first, then
        /// awaits the sale.
        /// </summary>
        private static async Task<TransactionResponse> SellPaid(RsSbpServer server, SbpRsProcessingWorker worker, int amount)
        {
            var sell = worker.Sell(amount, new PreAuthResult { Amount = amount });
            while (!server.Pay(Qrc) && !sell.IsCompleted)
                await Task.Delay(200);
            return await sell;
        }

        [Fact]
        public async Task SellCreatesTheCashQrActivatesItAndPrintsThePayment()
        {
            using var server = new RsSbpServer(Login, RsCertificates.ForWorker);
            var worker = Worker(server);
            var messages = new List<MessageChangedEventArgs>();
            worker.MessageChanged += (_, e) => messages.Add(e);
            await worker.Login();

            var sale = await SellPaid(server, worker, 1234);

            var slip = Assert.Single(sale.Checks);
            Assert.Contains("SOURCEID: " + sale.TransactionId, slip);
            Assert.Contains(string.Format(Resources.SlipPayer, "Иванов Иван Иванович"), slip);
            Assert.Contains(string.Format(Resources.SlipSumm, 12.34m), slip);
            Assert.Contains(messages, m => m.Pin == Resources.CashLinkNotCreated);
            Assert.StartsWith("Срок действия сертификата СБП истекает\r\n", messages[0].Header);
        }

        [Fact]
        public async Task ReturnRefundsThePaidSaleWithASignedRequestOnlyOnce()
        {
            using var server = new RsSbpServer(Login, RsCertificates.ForWorker);
            var worker = Worker(server);
            await worker.Login();
            var sale = await SellPaid(server, worker, 5000);

            var refund = await worker.Return(sale.TransactionId, 5000);
            // A second refund attempt through CancelSell returns the first refund's id instead of
            // refunding again.
            var again = await worker.CancelSell(sale.TransactionId, 5000);

            Assert.Contains(string.Format(Resources.SlipLinePay, Resources.SlipReturn), Assert.Single(refund.Checks));
            Assert.Equal(refund.TransactionId, again.TransactionId);
        }

        [Fact]
        public async Task SaleCancelledAfterActivationLeavesTheQrCodeUnpayable()
        {
            using var server = new RsSbpServer(Login, RsCertificates.ForWorker);
            var worker = Worker(server);
            await worker.Login();
            using var cancel = new CancellationTokenSource();
            // Cancels the token once the worker reports that it is waiting after activating the
            // link, so the cancellation comes after the QR is activated.
            worker.MessageChanged += (_, e) =>
            {
                if (e.Pin == Resources.WaitResponseAfterActivateCashLink)
                    cancel.Cancel();
            };

            var error = await Assert.ThrowsAsync<ProcessingException>(() => worker.Sell(1000, new PreAuthResult { Amount = 1000 }, cancel.Token));

            Assert.Equal(Resources.ErrorPayment, error.Message);
            // After the cancelled sale, the server refuses payment of the same QR code.
            Assert.False(server.Pay(Qrc));
        }

        [Fact]
        public void ClientWithoutItsCertificateFailsWithItsName()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            // The folder is new and empty, so the constructor finds no client certificate and
            // names the full path it looked for.
            var error = Assert.Throws<SbpRsException>(() =>
                new RsClient("http://127.0.0.1:9/", Login, NullLoggerFactory.Instance, folder));

            Assert.Equal("Не найден сертификат клиента: " + Path.Combine(folder, RsClient.CertFileName), error.Message);
        }
    }

    public class SbpRsTimeoutTests
    {
        [Fact]
        public async Task SaleLeftUnpaidUntilTheTimeoutFailsWithNoPayment()
        {
            using var server = new RsSbpServer(SbpRsTests.Login, RsCertificates.ForWorker);
            var worker = SbpRsTests.Worker(server);
            await worker.Login();

            // Nobody pays the QR, so the worker waits until its timeout and reports that there is
            // no payment information.
            var error = await Assert.ThrowsAsync<ProcessingException>(() => worker.Sell(1000, new PreAuthResult { Amount = 1000 }));

            Assert.Equal(Resources.NoPaymentInformation, error.Message);
        }
    }
}

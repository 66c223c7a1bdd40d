/*
 * Runs the SBP client from the console. It polls the status of one fixed cash QR activation once a
 * second while the status is Not_Started and the request's CashQrcExpire minutes have not passed.
 * Each response is appended to the textlog file. If the final status response carries payment
 * data, it refunds that amount in RUB.
 */
using Sydatra.Hardware.SbpRs.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Sydatra.Hardware.SbpRs
{
    class Program
    {
        static async Task TMain(string text)
        {
            ILoggerFactory loggerFactory = LoggerFactory
                .Create(builder => builder.SetMinimumLevel(LogLevel.Trace));
            ILogger logger = loggerFactory.CreateLogger<Program>();
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            text ??= "Hello, World!";

            string shopId = "1";
            DateTime now = DateTime.Now;
            string idsc = now.Ticks.ToString();

            // Present-day tick values have 18 digits, so the combined string is 26 characters and
            // passes the 32-character limit.
            if ((idsc + "TestShop").Length > 32)
                throw new Exception("len");

            string merchantId = "MA0000113695";
            string account = "40802810600000000303";

            string qrcId_1 = "AS1F003P5KTMEEKJ9IEAS042O57MSS6B";

            RsClient rsClient = new RsClient("https://203.0.113.10:7606", "<secret>", loggerFactory);

            ActivateCashQrRequest activateCashQrRequest = new ActivateCashQrRequest(createSourceId(), shopId, merchantId, account, qrcId_1, 11.00m, "оплата", 1);
            string requestJson = JsonConvert.SerializeObject(activateCashQrRequest);

            DateTime saveDateTime = DateTime.Now;
            var cashQrStatusResponse = await rsClient.GetCashQrStatusAsync(new GetCashQrStatusRequest("638336223456386140", shopId, merchantId));

            var result = JsonConvert.SerializeObject(cashQrStatusResponse);
            File.AppendAllText("textlog", $"stres {result} \r\n");
            // A null response or null Data ends the loop, because the ?. chain yields null and
            // null is never Not_Started. CashQrcExpire goes through Convert.ToByte, so a value
            // above 255 throws.
            while (cashQrStatusResponse?.Data?.Status == QrcCashStatus.Not_Started &&
                   DateTime.Now - saveDateTime < new TimeSpan(0, Convert.ToByte(activateCashQrRequest.CashQrcExpire), 0))
            {
                // Waits one second between status requests.
                await Task.Delay(1000);
                cashQrStatusResponse = await rsClient.GetCashQrStatusAsync(new GetCashQrStatusRequest("638336223456386140", shopId, merchantId));
                result = JsonConvert.SerializeObject(cashQrStatusResponse);
                File.AppendAllText("textlog", $"stres {result} \r\n");
                Console.WriteLine(result + "\r\n");
            }

            // A refund is sent only when the last response includes PaymentData. Its Amount is
            // passed unchanged as the refund amount.
            if (cashQrStatusResponse?.PaymentData != null)
                await rsClient.QrRefundAsync(new QrRefundRequest(
                        createSourceId(),
                        shopId,
                        merchantId,
                        "638336223456386140",
                        cashQrStatusResponse.PaymentData.Amount,
                        "RUB"));

            Console.ReadLine();
        }

        /// <summary>
        /// Uses the current tick count as the identifier, so two calls within the same tick return
        /// the same value.
        /// </summary>
        private static string createSourceId()
        {
            return DateTime.Now.Ticks.ToString();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }
    }
}

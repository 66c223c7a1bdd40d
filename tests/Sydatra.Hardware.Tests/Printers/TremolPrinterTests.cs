/*
 * Drives TremolPrinter against an in-process TremolServer and checks what reaches that server:
 * turnover per payment type, printed lines, the cash drawer total, and X and Z reports. Each test
 * builds its own server and printer, so tests share no state. In the first test the calls must run
 * in the order shown, because each assertion builds on the earlier ones. The receipt's cash feeds
 * the drawer total, and the receipt's turnover feeds the X report before the Z report clears it.
 */
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    public class TremolPrinterTests
    {
        /// <summary>
        /// Fixes every AddCheckEntryAsync argument except text, quantity, price, discount, VAT and
        /// comment, so each entry is sold as EntryType.Service with PaymentMode.Payment.
        /// </summary>
        private static Task<ValidateMarking> Sell(IPrinter printer, string text, decimal quantity, decimal price, decimal discount, Vat vat, string comment = null) =>
            printer.AddCheckEntryAsync(text, quantity, price, discount, 1, vat, EntryType.Service, PaymentMode.Payment, null, null, null, null, comment, null);

        [Fact]
        public async Task ReceiptReportsCashAndTextReachTheFiscalPrinter()
        {
            using var server = new TremolServer();
            using var printer = new TremolPrinter(Templates.Liquid(), new Settings { IpAddress = server.Url, Port = "COM1" }, new Cashier());

            await printer.BeginCheckAsync(CheckType.Sell, null, "", "", "", "", true);
            await Sell(printer, "Билет взрослый", 2, 150m, 0, Vat.Vat20, "Ряд 5, место 7");
            await Sell(printer, "Билет детский", 1, 100m, 10m, Vat.Vat10);
            // The entries total 2 × 150 = 300 plus 100 − 10 = 90, so 390. The payments split into
            // 200 electronic and 100 + 90 = 190 cash, which the server keys as 1 and 0.
            var data = await printer.CloseCheckAsync("", new Pay(200m, CheckPaymentType.Electronic), new Pay(100m, CheckPaymentType.Cash), new Pay(90m, CheckPaymentType.Cash));

            Assert.Null(data.Exception);
            Assert.Equal(1, data.CheckNumber);
            Assert.Equal("50000001", data.Fn);
            Assert.Equal(new Dictionary<int, decimal> { [1] = 200m, [0] = 190m }, server.Turnover);
            // The test expects Vat20 to print as D and Vat10 as C, after the line amount, and
            // commas in the text to come out as full stops.
            Assert.Contains("Билет взрослый D 300.00", server.Printed);
            Assert.Contains("Ряд 5. место 7", server.Printed);
            Assert.Contains("Билет детский C 90.00", server.Printed);

            await printer.CashInAsync(500m);
            await printer.CashOutAsync(200m);
            // The 190 cash from the receipt plus 500 in, less 200 out, gives 490, so taking out
            // 1000 must throw.
            Assert.Equal(490m, server.Cash);
            await Assert.ThrowsAsync<PrinterException>(() => printer.CashOutAsync(1000m));

            // Parentheses are expected back as square brackets and the comma as a full stop.
            await printer.PrintLinesAsync(new[] { "Спасибо, (ждём) снова" }, Alignment.Center);
            Assert.Equal("Спасибо. [ждём] снова", server.Printed.Last());

            await printer.ReportAsync(ReportType.X);
            Assert.Equal("X report: 1=200.00, 0=190.00", server.Printed.Last());
            await printer.ReportAsync(ReportType.Z);
            Assert.Equal(1, server.ZReports);
            Assert.Empty(server.Turnover);
        }

        [Fact]
        public async Task ReturnReceiptIsNotOpenedSoItsEntriesAreRefused()
        {
            using var server = new TremolServer();
            using var printer = new TremolPrinter(Templates.Liquid(), new Settings { IpAddress = server.Url, Port = "COM1" }, new Cashier());

            // A Return receipt is not opened on this printer, so the first entry throws and the
            // server counts no receipt.
            await printer.BeginCheckAsync(CheckType.Return, null, "", "", "", "", true);
            await Assert.ThrowsAsync<PrinterException>(() => Sell(printer, "Билет", 1, 150m, 0, Vat.Vat20));
            Assert.Empty(server.Turnover);
            Assert.Equal(0, server.ReceiptCounter);
        }

        [Fact]
        public async Task ItemNameWithCommaAndParenthesesIsSoldWhole()
        {
            using var server = new TremolServer();
            using var printer = new TremolPrinter(Templates.Liquid(), new Settings { IpAddress = server.Url, Port = "COM1" }, new Cashier());

            await printer.BeginCheckAsync(CheckType.Sell, null, "", "", "", "", true);
            await Sell(printer, "Билет (взрослый), ряд 5", 1, 150m, 0, Vat.Vat20);
            Assert.Equal("Билет [взрослый]. ряд 5 D 150.00", server.Printed.Single());
        }

        [Fact]
        public async Task AddressWithoutSchemeReachesTheServer()
        {
            using var server = new TremolServer();
            // The address is given as host:port with no scheme, unlike server.Url in the other
            // tests.
            using var printer = new TremolPrinter(Templates.Liquid(), new Settings { IpAddress = $"127.0.0.1:{server.Port}", Port = "COM1" }, new Cashier());

            await printer.PrintLinesAsync(new[] { "Касса 1" }, Alignment.Left);
            Assert.Equal("Касса 1", server.Printed.Single());
        }
    }
}

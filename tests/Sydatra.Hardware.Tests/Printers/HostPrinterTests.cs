/*
 * Tests HostPrinter against an in-process PrinterHostServer, and ProxyPrinter, which fiscalizes
 * through a remote printer and prints copies on a local VirtualPrinter. Sell adds one service
 * entry with fixed arguments, and Remote points a HostPrinter at the server's address with a
 * secret. The server compares that secret with the one it was built with. The class shares the
 * "VirtualPrinter" collection with the other classes that write VirtualPrinter.FileName, so xUnit
 * does not run them in parallel.
 */
using System.Globalization;
using Newtonsoft.Json;
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    [Collection("VirtualPrinter")]
    public class HostPrinterTests
    {
        /// <summary>
        /// Discount is always 0 here and the entry type is Service; only text, quantity, price and
        /// VAT vary between calls.
        /// </summary>
        private static Task<ValidateMarking> Sell(IPrinter printer, string text, decimal quantity, decimal price, Vat vat) =>
            printer.AddCheckEntryAsync(text, quantity, price, 0, 1, vat, EntryType.Service, PaymentMode.Payment, null, null, null, null, null, null);

        /// <summary>
        /// The default secret equals the one every PrinterHostServer in this class is created with;
        /// any other value is refused by the host once a check is posted.
        /// </summary>
        private static HostPrinter Remote(PrinterHostServer host, string secret = "kiosk-1") =>
            new HostPrinter(Templates.Liquid(), new Settings { IpAddress = host.Address, Secret = secret });

        [Fact]
        public async Task CheckIsPostedToTheHostAndItsFiscalDataReadBack()
        {
            using var host = new PrinterHostServer("kiosk-1");
            using var printer = Remote(host);
            // The culture is switched to ru-RU, which writes decimals with a comma, to check that
            // amounts such as 1000.5 still reach the host with their value intact.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
            // The finally block restores the saved culture even when an assertion fails, so later
            // tests on the thread are not affected.
            try
            {
                await printer.BeginCheckAsync(CheckType.Sell, TaxSystemType.Simplified, "Музей", "+79990000000", "ООО Музей", "7700000000", true);
                await Sell(printer, "Билет", 2, 250m, Vat.None);
                var data = await printer.CloseCheckAsync("Спасибо", new Pay(500m, CheckPaymentType.Cash));

                // The first check on a fresh host gets FD 1 and check number 1, and the INN read
                // back equals the one passed to BeginCheckAsync.
                Assert.Equal((1, 1, "7700000000"), (data.Fd, data.CheckNumber, data.Inn));
                // The host keeps each posted check as JSON; it is turned back into a CheckDocument
                // so fields can be compared. Here 2 x 250 = 500 matches the single cash payment.
                var posted = JsonConvert.DeserializeObject<CheckDocument>(host.Checks.Single().ToString());
                Assert.Equal(("Билет", 2m, 250m, "Спасибо"), (posted.Entries.Single().Text, posted.Entries[0].Quantity, posted.Entries[0].Price, posted.Footer));
                Assert.Equal((500m, CheckPaymentType.Cash), (posted.Pays.Single().Amount, posted.Pays[0].Type));

                // Cash in 1000.5 minus cash out 200 leaves 800.5 on the host.
                await printer.CashInAsync(1000.5m);
                await printer.CashOutAsync(200m);
                await printer.ReportAsync(ReportType.X);
                await printer.ReportAsync(ReportType.Z);
                Assert.Equal(800.5m, host.Cash);
                // The host records report names in call order.
                Assert.Equal(new[] { "XReport", "ZReport" }, host.Reports);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // This printer shares the host but sends the secret "other".
            using var stranger = Remote(host, "other");
            // BeginCheckAsync succeeds even with the wrong secret; the refusal only surfaces at
            // CloseCheckAsync, when the check is posted.
            await stranger.BeginCheckAsync(CheckType.Sell, null, "", "", "", "", true);
            var error = await Assert.ThrowsAsync<PrinterException>(() => stranger.CloseCheckAsync("", new Pay(1m, CheckPaymentType.Cash)));
            // The host's error text is passed through as the exception message unchanged.
            Assert.Equal("Unknown printer secret", error.Message);
        }

        [Fact]
        public async Task HostErrorWithoutBodyIsReportedAsItsStatus()
        {
            // With Unavailable set, the host answers with an error status and no body, so the
            // exception message must carry the status code itself.
            using var host = new PrinterHostServer("kiosk-1") { Unavailable = true };
            using var printer = Remote(host);
            await printer.BeginCheckAsync(CheckType.Sell, null, "", "", "", "", true);
            var error = await Assert.ThrowsAsync<PrinterException>(() => printer.CloseCheckAsync("", new Pay(1m, CheckPaymentType.Cash)));
            Assert.Contains("503", error.Message);
        }

        [Fact]
        public async Task ProxySaleRefusedByTheRemotePrinterFailsAndIsNotRecorded()
        {
            // The proxy gets a TremolPrinter as its fiscal side, a VirtualPrinter with error
            // chance 0 for local copies, in-memory storage, the line renderer and a width of 32.
            using var server = new TremolServer();
            var storage = new MemoryStorage();
            using var proxy = new ProxyPrinter(new TremolPrinter(Templates.Liquid(), new Settings { IpAddress = server.Url, Port = "COM1" }, new Cashier()),
                new VirtualPrinter(0, Templates.Liquid()), storage, new LineCheckRenderer(), 32);

            // On this return check the Tremol server refuses the entry, and the exception from the
            // remote printer propagates out of the proxy.
            await proxy.BeginCheckAsync(CheckType.Return, null, "", "", "", "", true);
            await Assert.ThrowsAsync<PrinterException>(() => Sell(proxy, "Буклет", 1, 100m, Vat.Vat0));
            // The check document stored under "CheckDocument" exists but holds no entries, so a
            // refused entry is never recorded locally.
            Assert.Empty(((CheckDocument)storage.Values["CheckDocument"]).Entries);
        }

        [Fact]
        public async Task ProxyFiscalizesRemotelyPrintsTheCopyWithTaxQrLocallyAndKeepsCounters()
        {
            using var host = new PrinterHostServer("kiosk-1");
            var storage = new MemoryStorage();
            using var proxy = new ProxyPrinter(Remote(host), new VirtualPrinter(0, Templates.Liquid()), storage, new LineCheckRenderer(), 32);
            // The output file is deleted first so that the reads below see only this test's lines.
            File.Delete(VirtualPrinter.FileName);

            // The cash-in of 1000 forms the base of the counter checked later: 1000 + 1500 cash
            // sale - 100 cash return = 2400.
            await proxy.CashInAsync(1000m);
            await proxy.BeginCheckAsync(CheckType.Sell, null, "", "", "", "", true);
            await Sell(proxy, "Билет", 2, 1000m, Vat.Vat20);
            await Sell(proxy, "Буклет", 1, 100m, Vat.Vat0);
            // The sale totals 2 x 1000 + 100 = 2100, split as 1500 cash and 600 electronic.
            var sale = await proxy.CloseCheckAsync("", new Pay(1500m, CheckPaymentType.Cash), new Pay(600m, CheckPaymentType.Electronic));
            await proxy.BeginCheckAsync(CheckType.Return, null, "", "", "", "", true);
            await Sell(proxy, "Буклет", 1, 100m, Vat.Vat0);
            await proxy.CloseCheckAsync("", new Pay(100m, CheckPaymentType.Cash));

            // Each entry is rendered as text plus quantity x price - discount, then "FD n". The
            // proxy then adds a QR line with the check time, the total 2100.00, fn, i (the FD), fp
            // and n.
            var printed = File.ReadAllLines(VirtualPrinter.FileName);
            Assert.Equal(new[] { "Билет 2000.00", "Буклет 100.00", "FD 1",
                $"QR t={sale.DateAndTime:yyyyMMddTHHmm}&s=2100.00&fn=9999078900001234&i=1&fp=3000000000&n=1" }, printed.Take(4));
            // The return check's QR line carries FD 2 and n=2.
            Assert.EndsWith("&i=2&fp=3000000001&n=2", printed.Last());
            // Both the sale and the return were posted to the host.
            Assert.Equal(2, host.Checks.Count);

            var counters = (PrinterCounters)storage.Values["PrinterCounters"];
            // Returns counts one return. The Vat20 figure is the tax inside 2000 at 20%: 2000 x 20
            // / 120 = 333.33. Vat0 sales add no tax.
            Assert.Equal((2400m, 1, 333.33m, 0m), (counters.Cash, counters.Returns, counters.TaxSells[Vat.Vat20], counters.TaxSells[Vat.Vat0]));
            // Every pay of every check is logged with its check type, so the split sale gives two
            // entries.
            Assert.Equal(new[] { "Sell Cash 1500.00", "Sell Electronic 600.00", "Return Cash 100.00" },
                counters.Payments.Select(p => $"{p.Type} {p.PaymentType} {p.Amount:0.00}"));

            // The Z report is printed on the local printer after the earlier lines and includes
            // the logged payments.
            await proxy.ReportAsync(ReportType.Z);
            Assert.Contains("Return Cash 100.00", File.ReadAllLines(VirtualPrinter.FileName).Skip(printed.Length));
            // After Z the session number reads 1 and the payment log is emptied, but the cash
            // total of 2400 is kept.
            Assert.Equal((1, 0, 2400m), (counters.SessionNumber, counters.Payments.Count, counters.Cash));
        }
    }
}

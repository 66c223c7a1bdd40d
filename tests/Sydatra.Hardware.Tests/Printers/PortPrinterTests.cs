/*
 * Tests PortPrinter for driver versions 1 and 3 through a PortDriver that records receipts, paper,
 * cash, reports and connection state. Wrap builds the PortV1 or PortV3 wrapper by reflection
 * around that driver, and PortPrinter gets it through a factory delegate. The second test shows
 * that disposing an unused printer never calls that delegate.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.Printers.PortImpl;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    public class PortPrinterTests
    {
        /// <summary>The wrapper PortV1.Factory/PortV3.Factory would build, over the driver stand-in instead of the COM object.</summary>
        private static IPortWrapper Wrap(int version, PortDriver driver)
        {
            // Version 1 selects PortV1; any other version selects PortV3.
            var type = version == 1 ? typeof(PortV1) : typeof(PortV3);
            // GetUninitializedObject runs no constructor, so every field of the wrapper stays at
            // its default except _driver, which is set next.
            var wrapper = FormatterServices.GetUninitializedObject(type);
            // If the private field is renamed, GetField returns null and this line throws.
            type.GetField("_driver", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(wrapper, driver);
            return (IPortWrapper)wrapper;
        }

        /// <summary>
        /// Unlike the other test classes' helpers, this one passes the discount through and uses
        /// EntryType.Goods.
        /// </summary>
        private static Task<ValidateMarking> Sell(IPrinter printer, string text, decimal quantity, decimal price, decimal discount, Vat vat) =>
            printer.AddCheckEntryAsync(text, quantity, price, discount, 0, vat, EntryType.Goods, PaymentMode.Payment, null, null, null, null, null, null);

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public async Task ReceiptsCashTextAndReportsReachThePrinter(int version)
        {
            var driver = new PortDriver(version);
            // Templates are null. The port name "COM5" becomes the driver's port number 5, checked
            // below.
            var printer = new PortPrinter(null, new Settings { Port = "COM5", BaudRate = 115200 }, new Cashier(), () => Wrap(version, driver));

            // The header contains CR LF and comes out as two paper lines.
            await printer.BeginCheckAsync(CheckType.Sell, null, "Кинотеатр\r\nЗал 2", "", "", "", true);
            await Sell(printer, "Билет взрослый", 2, 150m, 0, Vat.Vat5);
            await Sell(printer, "Билет детский", 1, 100m, 10m, Vat.VatFives3);
            // Entries: 2 x 150 = 300 and 100 - 10 = 90. Payments: 300 electronic, plus cash 50 +
            // 40 = 90.
            var data = await printer.CloseCheckAsync("Спасибо", new Pay(300m, CheckPaymentType.Electronic), new Pay(50m, CheckPaymentType.Cash), new Pay(40m, CheckPaymentType.Cash));

            Assert.Equal(5, driver.PortNumber);
            var sale = Assert.Single(driver.Receipts);
            Assert.Equal((byte)'0', sale.Type);
            // Each entry's tax byte and its amount after discount reach the driver.
            Assert.Equal(new[] { ((byte)'1', 300m), ((byte)'2', 90m) }, sale.Sales.Select(s => (s.Tax, s.Amount)));
            // Payments of the same type are summed, so both cash pays arrive as one 90 under '0'.
            Assert.Equal(new Dictionary<char, decimal> { ['1'] = 300m, ['0'] = 90m }, sale.Payments);
            Assert.Equal(new[] { "Кинотеатр", "Зал 2", "Билет взрослый 300.00", "Билет детский 90.00", "Спасибо" }, driver.Paper.Take(5));
            Assert.Equal(1, data.CheckNumber);
            Assert.Equal(1, data.Fd);
            Assert.Equal(driver.Serial, data.PrinterNumber);
            Assert.Equal(driver.RegNumber, data.RegPrinterNumber);
            Assert.Equal(driver.Inn, data.Inn);

            await printer.BeginCheckAsync(CheckType.Return, null, "", "", "", "", true);
            await Sell(printer, "Билет детский", 1, 100m, 10m, Vat.VatFives3);
            await printer.CloseCheckAsync("", new Pay(90m, CheckPaymentType.Cash));
            // A return check reaches the driver with type '1', a sale with '0'.
            Assert.Equal((byte)'1', driver.Receipts.Last().Type);

            await printer.CashInAsync(500m);
            await printer.CashOutAsync(100m);
            // 500 in minus 100 out leaves 400.
            Assert.Equal(400m, driver.Cash);

            await printer.PrintLinesAsync(new[] { "Приходите снова" }, Alignment.Center);
            await printer.CutAsync();
            await printer.PrintLinesAsync(new[] { "Второй талон" }, Alignment.Left);
            await printer.CutAsync();
            Assert.Contains("Второй талон", driver.Paper);

            await printer.ReportAsync(ReportType.X);
            // The X report line shows 390 and 90, the totals of the sale and the return above.
            Assert.Equal("X-ОТЧЕТ 390/90", driver.Paper.Last());
            await printer.ReportAsync(ReportType.Z);
            Assert.Equal(1, driver.ZReports);

            printer.Dispose();
            // Dispose disconnects the driver.
            Assert.False(driver.Connected);
        }

        [Fact]
        public void DisposeOfAnUnusedPrinterCreatesNoDriver()
        {
            // The delegate counts its calls and throws, so any attempt to create a driver would
            // show in the count or fail the test.
            var created = 0;
            var printer = new PortPrinter(null, new Settings { Port = "COM5", BaudRate = 115200 }, new Cashier(), () => { created++; throw new PrinterException("no driver"); });

            printer.Dispose();

            // Dispose of a printer that never printed does not call the factory.
            Assert.Equal(0, created);
        }
    }
}

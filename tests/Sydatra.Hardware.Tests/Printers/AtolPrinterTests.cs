/*
 * Tests AtolPrinter and AtolVirtualCheckPrinter over an AtolFprnDriver, which keeps a register
 * record in Kkt and the names of the driver calls made. Create builds the printer by reflection
 * and puts the driver into the private _driver field, so every printer call reaches that object.
 * The tests mirror the Atol10 suite for sale, return, electronic receipts, shifts and cash. They
 * add the virtual printer's rule that receipts are sent electronically and its printed output does
 * not reach paper.
 */
using System.Reflection;
using Atol.Drivers10.Fptr;
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.Properties;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    /// <summary>Driver 8: AtolPrinter and AtolVirtualCheckPrinter over the AddIn.FPrnM8 stand-in.</summary>
    public class AtolPrinterTests
    {
        private static T Create<T>(AtolFprnDriver driver) where T : AtolPrinter
        {
            var settings = new Settings { Driver = DriverType.Atol, Connection = ConnectionType.USB, Port = "COM70" };
            // T must have a public constructor taking these three arguments in this order, or
            // Activator throws.
            var printer = (T)Activator.CreateInstance(typeof(T), null, settings, new Cashier());
            // The field is looked up on AtolPrinter because reflection on a subclass type does not
            // return the base class's private fields.
            typeof(AtolPrinter).GetField("_driver", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(printer, driver);
            return printer;
        }

        private static Task Add(IPrinter printer, string text, decimal quantity, decimal price, decimal discount, Vat vat) =>
            printer.AddCheckEntryAsync(text, quantity, price, discount, 1, vat, EntryType.Goods, PaymentMode.Payment, null, null, null, null, null, null);

        [Fact]
        public async Task SaleReceiptOpensShiftRegistersItemsAndReturnsCheckData()
        {
            var driver = new AtolFprnDriver();
            var printer = Create<AtolPrinter>(driver);

            // No shift is open yet. The Documents check below shows a shift-opening report before
            // the receipt, so beginning a receipt here opens the shift.
            await printer.BeginCheckAsync(CheckType.Sell, TaxSystemType.Patent, "Киоск 1\r\nЗал 2", "+79990001122", "ООО Ромашка", "7700000002", true);
            await Add(printer, "Молоко", 3, 10, 5, Vat.Vat20);
            await Add(printer, "Хлеб", 1, 40, 0, Vat.Vat10);
            var data = await printer.CloseCheckAsync("Спасибо", new Pay(50, CheckPaymentType.Cash), new Pay(15, CheckPaymentType.Electronic));

            var kkt = driver.Kkt;
            var doc = kkt.Documents.Last();
            Assert.Equal(new[] { "Отчёт об открытии смены", "Кассовый чек" }, kkt.Documents.Select(d => d.Kind));
            // The line sums are 25 (3 × 10 less 5) and 40, and they carry this driver's tax codes
            // 1 and 5 for VAT20 and VAT10.
            Assert.Equal(new[] { (25m, 1), (40m, 5) }, doc.Items.Select(i => (i.Sum, i.TaxType)));
            // Payments are sorted before comparing, so their recorded order does not matter here;
            // only the 50 in cash adds to Cash.
            Assert.Equal(new[] { (1, 15m), (0, 50m) }, doc.Payments.OrderByDescending(p => p.Type));
            Assert.Equal("32", doc.Tags[1055]);
            Assert.Equal(("+79990001122", "ООО Ромашка", "7700000002", "Иванов"), (doc.Tags[1008], doc.Tags[1227], doc.Tags[1228], doc.Tags[1021]));
            // Unlike in the driver 10 test, the footer also lands in the document text.
            Assert.Equal(new[] { "Киоск 1", "Зал 2", "Спасибо" }, doc.Text);
            Assert.Equal(50m, kkt.Cash);
            Assert.Null(data.Exception);
            Assert.Equal((doc.Number, doc.FiscalSign, 1, 1), (data.Fd, data.Fp, data.CheckNumber, data.ShiftNumber));
            Assert.Equal((kkt.SerialNumber, kkt.FnNumber, kkt.Inn, kkt.RegistrationNumber), (data.PrinterNumber, data.Fn, data.Inn, data.RegPrinterNumber));
            // The driver's Mode is back at 0 after closing.
            Assert.Equal(0, driver["Mode"]);
        }

        [Fact]
        public async Task ReturnReceiptOnFfd10GivesCashBack()
        {
            var driver = new AtolFprnDriver();
            var printer = Create<AtolPrinter>(driver);
            // Sets the private _ffd100 flag, which makes the return go through the driver's Return
            // call, as the CallNames check confirms.
            typeof(AtolPrinter).GetField("_ffd100", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(printer, true);
            await printer.CashInAsync(500);

            await printer.BeginCheckAsync(CheckType.Return, null, null, null, null, null, true);
            await Add(printer, "Молоко", 2, 60, 0, Vat.Vat10);
            await printer.CloseCheckAsync(null, new Pay(120, CheckPaymentType.Cash));

            Assert.Equal(2, driver.Kkt.Documents.Last().ReceiptType);
            Assert.Contains("Return", driver.CallNames);
            // 500 in and 2 × 60 returned in cash leaves 380.
            Assert.Equal(380m, driver.Kkt.Cash);
        }

        [Fact]
        public async Task ElectronicReceiptNeedsContactAndPrintsNothing()
        {
            var driver = new AtolFprnDriver();
            var printer = Create<AtolPrinter>(driver);

            var e = await Assert.ThrowsAsync<PrinterException>(() => printer.BeginCheckAsync(CheckType.Sell, null, null, "", null, null, false));
            Assert.Contains(Resources.AtolPrinter_VoidContact, e.Message);

            // Paper is cleared so that the emptiness check below concerns only this receipt.
            driver.Kkt.Paper.Clear();
            await printer.BeginCheckAsync(CheckType.Sell, null, null, "buyer@example.com", null, null, false);
            await Add(printer, "Кофе", 1, 150, 0, Vat.Vat20);
            await printer.CloseCheckAsync(null, new Pay(150, CheckPaymentType.Electronic));

            Assert.True(driver.Kkt.Documents.Last().Electronically);
            Assert.Empty(driver.Kkt.Paper);
        }

        [Fact]
        public async Task OpenShiftThenXAndZReports()
        {
            var driver = new AtolFprnDriver();
            var printer = Create<AtolPrinter>(driver);

            await printer.OpenSessionAsync();
            // Unlike Atol10Printer, a second open while the shift is already open does not throw.
            await printer.OpenSessionAsync();
            await printer.ReportAsync(ReportType.X);
            Assert.True(driver.Kkt.ShiftOpened);
            await printer.ReportAsync(ReportType.Z);

            Assert.False(driver.Kkt.ShiftOpened);
            Assert.Contains("X-ОТЧЁТ", driver.Kkt.Paper);
            Assert.Equal(new[] { "Отчёт об открытии смены", "Отчёт о закрытии смены" }, driver.Kkt.Documents.Select(d => d.Kind));
            // After Z closes the shift, another Z throws.
            await Assert.ThrowsAsync<PrinterException>(() => printer.ReportAsync(ReportType.Z));
        }

        [Fact]
        public async Task CashInAndOut()
        {
            var driver = new AtolFprnDriver();
            var printer = Create<AtolPrinter>(driver);
            await printer.OpenSessionAsync();

            await printer.CashInAsync(500);
            await printer.CashOutAsync(200);
            // Only 300 remains, so taking out 1000 fails with the cash-out message and leaves 300.
            var e = await Assert.ThrowsAsync<PrinterException>(() => printer.CashOutAsync(1000));

            Assert.Contains(Resources.AtolPrinter_CashOut_CashOut, e.Message);
            Assert.Equal(300m, driver.Kkt.Cash);
        }

        [Fact]
        public async Task VirtualCheckPrinterMakesEveryReceiptElectronic()
        {
            var driver = new AtolFprnDriver();
            var printer = Create<AtolVirtualCheckPrinter>(driver);
            // With a blank contact, the virtual printer throws ArgumentException rather than
            // PrinterException, even though printing was requested.
            await Assert.ThrowsAsync<ArgumentException>(() => printer.BeginCheckAsync(CheckType.Sell, null, "Шапка", " ", null, null, true));

            await printer.BeginCheckAsync(CheckType.Sell, null, "Шапка", "+79990001122", null, null, true);
            await Add(printer, "Кофе", 1, 150, 0, Vat.Vat20);
            await printer.CloseCheckAsync("Подвал", new Pay(150, CheckPaymentType.Cash));
            await printer.PrintLinesAsync(new[] { "Слип" }, Alignment.Left);
            await printer.PrintQrCodeAsync("T-42");

            var doc = driver.Kkt.Documents.Last();
            Assert.True(doc.Electronically);
            Assert.Empty(doc.Text);
            // Neither the receipt, the slip line nor the QR code reaches paper.
            Assert.DoesNotContain(driver.Kkt.Paper, l => l.StartsWith("КАССОВЫЙ ЧЕК") || l == "Слип" || l.StartsWith("[QR]"));
        }
    }
}

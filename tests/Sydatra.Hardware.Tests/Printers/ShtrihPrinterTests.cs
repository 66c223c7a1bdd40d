/*
 * Tests ShtrihPrinter by placing a ShtrihDriver in its private _driver field. The receipts, tags,
 * tables, properties and paper lines that the driver records are then inspected. Create takes a
 * model number, so the same setup serves the default model and ShtrihModel.M. The tests cover
 * fiscal receipts with tax and payment mapping, marking-code checks, shift and cash operations,
 * electronic receipts, plain printing and readiness.
 */
using System.Reflection;
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    public class ShtrihPrinterTests
    {
        /// <summary>
        /// A marking code that passes validation; it is later compared verbatim with what the
        /// driver received.
        /// </summary>
        private const string GoodCode = "010460406000600021N4N57RSCBUZTQ\u001d91EE10\u001d92Rg6bUnJ5JhFHc0PjsnYCu7eDIvEPDZUPuU1TKCsm3FU=";

        private static (ShtrihPrinter, ShtrihDriver) Create(int model = 0)
        {
            // The printer is built without templates, and its driver is replaced by reflection
            // before any call is made.
            var printer = new ShtrihPrinter(null, new Settings { Model = model }, new Cashier());
            var driver = new ShtrihDriver();
            typeof(ShtrihPrinter).GetField("_driver", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(printer, driver);
            return (printer, driver);
        }

        /// <summary>
        /// The optional marking code is the last argument.
        /// </summary>
        private static Task<ValidateMarking> Sell(IPrinter printer, string text, decimal quantity, decimal price, decimal discount, Vat vat, string markingCode = null) =>
            printer.AddCheckEntryAsync(text, quantity, price, discount, 1, vat, EntryType.Goods, PaymentMode.Payment, null, null, null, null, null, markingCode);

        [Fact]
        public async Task SaleReceiptWithVatRatesDiscountAndMixedPaymentsIsFiscalized()
        {
            var (printer, driver) = Create();

            // The Patent tax system is checked below as receipt tax type 32.
            await printer.BeginCheckAsync(CheckType.Sell, TaxSystemType.Patent, "Кинотеатр", "", "ООО Кино", "7701234567", true);
            await Sell(printer, "Билет взрослый", 2, 150m, 0, Vat.Vat20);
            await Sell(printer, "Билет детский", 1, 100m, 10m, Vat.Vat10);
            await Sell(printer, "Вода", 1, 50m, 0, Vat.Vat0);
            var data = await printer.CloseCheckAsync("Спасибо", new Pay(200m, CheckPaymentType.Electronic), new Pay(100m, CheckPaymentType.Cash),
                new Pay(50m, CheckPaymentType.Cash), new Pay(90m, CheckPaymentType.Credit));

            var receipt = Assert.Single(driver.Receipts);
            Assert.Equal(0, receipt.CheckType);
            Assert.Equal(32, receipt.TaxType);
            // As tested, Vat20, Vat10 and Vat0 map to driver tax codes 5, 2 and 3 in entry order.
            Assert.Equal(new[] { 5, 2, 3 }, receipt.Items.Select(i => i.Tax));
            // 2 x 150 + (100 - 10) + 50 = 440.
            Assert.Equal(440m, receipt.Total);
            // Electronic 200 goes under 1, cash 100 + 50 = 150 is summed under 16, and credit 90
            // goes under 15; together they make 440.
            Assert.Equal(new Dictionary<int, decimal> { [1] = 200m, [16] = 150m, [15] = 90m }, receipt.Payments);
            // Tag 1227 carries the third BeginCheckAsync argument.
            Assert.Equal("ООО Кино", receipt.Tags[1227]);
            Assert.Contains("Кинотеатр", driver.Paper);
            // The 10 discount is printed as its own line.
            Assert.Contains("Скидка: 10", driver.Paper);
            Assert.Contains("Спасибо", driver.Paper);

            Assert.Equal(receipt.DocumentNumber, data.Fd);
            Assert.False(string.IsNullOrEmpty(data.Fp));
            Assert.Equal(1, data.ShiftNumber);
            Assert.Equal(1, data.CheckNumber);
            Assert.Equal(driver.FnSerial, data.Fn);
            Assert.Equal(driver.Rnm, data.RegPrinterNumber);
            // The INN is read back from the driver and differs from both the INN passed in and the
            // cashier's.
            Assert.Equal("7707083893", data.Inn);
            // The printer number is the driver's serial prefixed with seven zeros.
            Assert.Equal("0000000" + driver.KktSerial, data.PrinterNumber);
        }

        [Fact]
        public async Task ReturnReceiptAcceptsAndSendsTheCheckedMarkingCode()
        {
            var (printer, driver) = Create();

            await printer.BeginCheckAsync(CheckType.Return, null, "", "", "", "", true);
            var marking = await Sell(printer, "Вода", 1, 50m, 0, Vat.None, GoodCode);
            await printer.CloseCheckAsync("", new Pay(50m, CheckPaymentType.Cash));

            // An accepted code returns these four flags together, with the local text shown.
            Assert.Equal(KMServerCheckingStatus.Checked | KMServerCheckingStatus.SuccessKp | KMServerCheckingStatus.SuccessStatus | KMServerCheckingStatus.SuccessEstimatedStatus, marking.Status);
            Assert.Equal("Код маркировки проверен в ФН", marking.LocalErrorText);
            var receipt = Assert.Single(driver.Receipts);
            Assert.Equal(2, receipt.CheckType);
            // The marking code reaches the driver's item unchanged.
            Assert.Equal(GoodCode, receipt.Items.Single().MarkingCode);
        }

        [Fact]
        public async Task MarkingCodeWithoutCryptoTailIsReportedAndNotAccepted()
        {
            var (printer, driver) = Create();

            // The code is checked alone, outside any check.
            var marking = await printer.ValidateMarkAsync("0104604060006000215abc");

            Assert.Equal(KMServerCheckingStatus.Checked, marking.Status);
            Assert.Equal(2, marking.OnlineErrorCode);
            Assert.Equal("Неверный формат КИЗ", marking.OnlineErrorText);
            Assert.Equal(3, marking.LocalError);
            // A code that fails validation is never passed to the driver's FNAcceptMakringCode
            // call.
            Assert.DoesNotContain("FNAcceptMakringCode", driver.CallNames);
        }

        [Fact]
        public async Task ShiftCashAndReportsGoThroughTheFiscalStorage()
        {
            var (printer, driver) = Create();

            await printer.OpenSessionAsync();
            Assert.True(driver.SessionOpen);
            await printer.CashInAsync(500m);
            await printer.CashOutAsync(200m);
            // 500 in minus 200 out leaves 300.
            Assert.Equal(300m, driver.Cash);
            var refused = await Assert.ThrowsAsync<PrinterException>(() => printer.CashOutAsync(1000m));
            // Cashing out 1000 exceeds the 300 held, and the driver's error code 70 is carried on
            // the exception.
            Assert.Equal(70, refused.ErrorCode);

            await printer.ReportAsync(ReportType.X);
            Assert.Equal(1, driver.XReports);
            await printer.ReportAsync(ReportType.Z);
            Assert.False(driver.SessionOpen);
            // After the Z report, table cell (17, 1, 7) holds PrintMode.Print.
            Assert.Equal((object)(int)PrintMode.Print, driver.Tables[(17, 1, 7)]);
            Assert.Equal("ЗАКРЫТИЕ СМЕНЫ 1", driver.Paper.Last());
        }

        [Fact]
        public async Task ElectronicReceiptKeepsItsDocumentFromPaper()
        {
            var (printer, driver) = Create();

            // An electronic receipt with an empty phone or e-mail field is refused.
            await Assert.ThrowsAsync<PrinterException>(() => printer.BeginCheckAsync(CheckType.Sell, null, "", "", "", "", false));
            await printer.BeginCheckAsync(CheckType.Sell, TaxSystemType.Agricultural, "", "client@example.org", "", "", false);
            // For an electronic receipt the same table cell holds PrintMode.TestPrint. The e-mail
            // reaches the driver, and the Agricultural system becomes tax type 16.
            Assert.Equal((object)(int)PrintMode.TestPrint, driver.Tables[(17, 1, 7)]);
            Assert.Equal("client@example.org", driver.Open!.CustomerEmail);
            Assert.Equal(16, driver.Properties["TaxType"]);
        }

        [Fact]
        public async Task TextQrFeedCutCancelAndReadiness()
        {
            var (printer, driver) = Create();

            // Embedded CR LF splits one input string into separate paper lines.
            await printer.PrintLinesAsync(new[] { "Строка 1\r\nСтрока 2", "Строка 3" }, Alignment.Left);
            // On the default model the QR code reaches the driver as a "QR ..." text line.
            await printer.PrintQrCodeAsync("t=20261218T1200&s=440.00");
            await printer.FeedAsync();
            await printer.CutAsync();
            Assert.Equal(new[] { "Строка 1", "Строка 2", "Строка 3", "QR t=20261218T1200&s=440.00" }, driver.Paper.Take(4));
            // Feed and cut together leave nine blank lines before the cut marker.
            Assert.Equal(Enumerable.Repeat(" ", 3 + 6).Append("-- отрезка --"), driver.Paper.Skip(4));

            await printer.BeginCheckAsync(CheckType.Sell, null, "", "", "", "", true);
            await Sell(printer, "Билет", 1, 100m, 0, Vat.Vat20);
            // Cancelling an open check clears it and produces no receipt.
            await printer.CancelCheckIfOpenAsync();
            Assert.Null(driver.Open);
            Assert.Empty(driver.Receipts);

            await printer.ReadyAsync();
            driver.PaperPresent = false;
            // Without paper, ReadyAsync fails.
            await Assert.ThrowsAsync<PrinterException>(() => printer.ReadyAsync());
        }

        [Fact]
        public async Task ShtrihMPrintsTheQrCodeAsAPicture()
        {
            // On model M the QR code is printed as a picture.
            var (printer, driver) = Create(ShtrihModel.M);

            await printer.PrintQrCodeAsync("t=20261218T1200&s=440.00");

            Assert.StartsWith("IMAGE ", Assert.Single(driver.Paper));
            var image = (string)driver.Properties["FileName"]!;
            // The image file passed to the driver is deleted after printing, along with its .tmp
            // sibling.
            Assert.False(File.Exists(image) || File.Exists(Path.ChangeExtension(image, "tmp")));

            driver.PaperPresent = false;
            // Even when printing fails for lack of paper, neither file is left behind.
            await Assert.ThrowsAsync<PrinterException>(() => printer.PrintQrCodeAsync("t=20261218T1300&s=10.00"));
            image = (string)driver.Properties["FileName"]!;
            Assert.False(File.Exists(image) || File.Exists(Path.ChangeExtension(image, "tmp")));
        }
    }
}

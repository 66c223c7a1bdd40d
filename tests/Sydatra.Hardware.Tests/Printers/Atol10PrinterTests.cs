/*
 * Exercises Atol10Printer through the Fptr wrapper. Kkt.Connect sets up a register on a port that
 * records Documents, Paper lines, Cash, shift state, the open document and validated marks. Each
 * test connects on its own port and drives the printer through its async IPrinter calls in the
 * order a till would use them. It then checks the register's record rather than the printer's
 * internal state.
 */
using Atol.Drivers10.Fptr;
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.Properties;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    /// <summary>Driver 10: Atol10Printer over the Fptr wrapper stand-in and a register on its own port.</summary>
    public class Atol10PrinterTests
    {
        internal const string Mark = "010460000000001721abcdefghijklm\u001d91EE06\u001d92AbCdEfGh0123456789";

        /// <summary>
        /// The register is created on the port before the printer that uses the same port, and each
        /// test uses its own port so records do not mix.
        /// </summary>
        private static (Atol10Printer, Kkt) Connect(string port)
        {
            var kkt = Kkt.Connect(port);
            return (new Atol10Printer(null, new Settings { Connection = ConnectionType.USB, Port = port }, new Cashier()), kkt);
        }

        /// <summary>
        /// Registers one goods line with full payment; mark goes last and stays null for unmarked
        /// goods.
        /// </summary>
        private static Task<ValidateMarking> Add(IPrinter printer, string text, decimal quantity, decimal price, decimal discount, Vat vat, string mark = null) =>
            printer.AddCheckEntryAsync(text, quantity, price, discount, 1, vat, EntryType.Goods, PaymentMode.Payment, null, null, null, null, null, mark);

        [Fact]
        public async Task SaleReceiptRegistersItemsAndPaymentsAndReturnsCheckData()
        {
            var (printer, kkt) = Connect("COM61");

            // The header string contains a CRLF, and it appears as two text lines in the document.
            await printer.BeginCheckAsync(CheckType.Sell, TaxSystemType.Patent, "Киоск 1\r\nЗал 2", "+79990001122", null, null, true);
            // 3 × 10 less a discount of 5 gives the line sum of 25 asserted below.
            await Add(printer, "Молоко", 3, 10, 5, Vat.Vat20);
            await Add(printer, "Хлеб", 1, 40, 0, Vat.Vat10);
            var marking = await Add(printer, "Обувь", 1, 1000, 0, Vat.Vat20, Mark);
            // Pays 100 in cash plus 965 electronically, covering the 1065 total of 25 + 40 + 1000.
            var data = await printer.CloseCheckAsync("Спасибо", new Pay(100, CheckPaymentType.Cash), new Pay(965, CheckPaymentType.Electronic));

            var doc = kkt.Documents.Last();
            Assert.Equal(new[] { 25m, 40m, 1000m }, doc.Items.Select(i => i.Sum));
            Assert.Equal(new[] { Constants.LIBFPTR_TAX_VAT20, Constants.LIBFPTR_TAX_VAT10, Constants.LIBFPTR_TAX_VAT20 }, doc.Items.Select(i => i.TaxType));
            Assert.Equal(Mark, doc.Items[2].Mark);
            Assert.Equal(KMServerCheckingStatus.Checked | KMServerCheckingStatus.SuccessKp | KMServerCheckingStatus.SuccessStatus | KMServerCheckingStatus.SuccessEstimatedStatus, marking.Status);
            // Payments are recorded electronic first, then cash, even though cash was passed
            // first.
            Assert.Equal(new[] { (Constants.LIBFPTR_PT_ELECTRONICALLY, 965m), (Constants.LIBFPTR_PT_CASH, 100m) }, doc.Payments);
            Assert.Equal(Constants.LIBFPTR_TT_PATENT, Convert.ToInt32(doc.Tags[1055]));
            Assert.Equal("+79990001122", doc.Tags[1008]);
            Assert.Equal("Иванов", doc.Cashier);
            Assert.Equal(new[] { "Киоск 1", "Зал 2" }, doc.Text.Take(2));
            // Only the cash part adds to the drawer.
            Assert.Equal(100m, kkt.Cash);
            Assert.Null(data.Exception);
            // The first receipt on a fresh register has check number 1 and shift number 1.
            Assert.Equal((doc.Number, doc.FiscalSign, 1, 1), (data.Fd, data.Fp, data.CheckNumber, data.ShiftNumber));
            Assert.Equal((kkt.SerialNumber, kkt.FnNumber, kkt.Inn, kkt.RegistrationNumber), (data.PrinterNumber, data.Fn, data.Inn, data.RegPrinterNumber));
            Assert.Contains("ИТОГ 1065.00", kkt.Paper);
        }

        [Fact]
        public async Task ReturnReceiptGivesCashBack()
        {
            var (printer, kkt) = Connect("COM62");
            await printer.CashInAsync(500);

            await printer.BeginCheckAsync(CheckType.Return, null, null, null, null, null, true);
            // Vat10110 maps to the register's VAT110 rate. The return of 2 × 60 paid in cash takes
            // 120 from the 500 put in, leaving 380.
            await Add(printer, "Молоко", 2, 60, 0, Vat.Vat10110);
            await printer.CloseCheckAsync(null, new Pay(120, CheckPaymentType.Cash));

            Assert.Equal(Constants.LIBFPTR_RT_SELL_RETURN, kkt.Documents.Last().ReceiptType);
            Assert.Equal(Constants.LIBFPTR_TAX_VAT110, kkt.Documents.Last().Items[0].TaxType);
            Assert.Equal(380m, kkt.Cash);
        }

        [Fact]
        public async Task ElectronicReceiptGoesToContactWithoutPaper()
        {
            var (printer, kkt) = Connect("COM63");

            // A contact made of only a space counts as missing when the receipt is not printed.
            var e = await Assert.ThrowsAsync<PrinterException>(() => printer.BeginCheckAsync(CheckType.Sell, null, null, " ", null, null, false));
            Assert.Contains(Resources.AtolPrinter_VoidContact, e.Message);

            await printer.BeginCheckAsync(CheckType.Sell, TaxSystemType.Simplified, "Шапка", "buyer@example.com", "ООО Ромашка", "7700000002", false);
            await Add(printer, "Кофе", 1, 150, 0, Vat.None);
            await printer.CloseCheckAsync("Подвал", new Pay(150, CheckPaymentType.Electronic));

            var doc = kkt.Documents.Last();
            Assert.True(doc.Electronically);
            Assert.Equal(("buyer@example.com", "ООО Ромашка", "7700000002"), (doc.Tags[1008], doc.Tags[1227], doc.Tags[1228]));
            // With printing off, neither the receipt title nor the header reaches paper.
            Assert.DoesNotContain(kkt.Paper, l => l.StartsWith("КАССОВЫЙ ЧЕК") || l == "Шапка");
        }

        [Fact]
        public async Task MarkingCodeValidationReportsServerAndFnResults()
        {
            var (printer, kkt) = Connect("COM64");

            var good = await printer.ValidateMarkAsync(Mark);
            // This code lacks the GS-separated 91 and 92 parts, so only the Checked flag is set
            // and the local text names that format problem.
            var bad = await printer.ValidateMarkAsync("010460000000001721abc");

            Assert.Equal((KMServerCheckingStatus)15, good.Status);
            Assert.Equal(Resources.MarkingCodeCheckedInFN, good.LocalErrorText);
            Assert.Equal(KMServerCheckingStatus.Checked, bad.Status);
            Assert.Equal(Resources.ValidationIsNotPossibleBecauseGS1ApplicationIDs91AndOr92AreMissingOrAreNotInTheCorrectFormat, bad.LocalErrorText);
            // Both codes reach the register, in call order, including the malformed one.
            Assert.Equal(new[] { Mark, "010460000000001721abc" }, kkt.MarksValidated);
        }

        [Fact]
        public async Task OpenShiftThenXAndZReports()
        {
            var (printer, kkt) = Connect("COM65");

            await printer.OpenSessionAsync();
            Assert.True(kkt.ShiftOpened);
            // A second open while the shift is already open throws.
            await Assert.ThrowsAsync<PrinterException>(() => printer.OpenSessionAsync());

            await printer.ReportAsync(ReportType.X);
            Assert.True(kkt.ShiftOpened);
            // The X report prints but leaves the shift open and adds no document.
            Assert.Contains("X-ОТЧЁТ", kkt.Paper);

            await printer.ReportAsync(ReportType.Z);
            Assert.False(kkt.ShiftOpened);
            Assert.Equal(new[] { "Отчёт об открытии смены", "Отчёт о закрытии смены" }, kkt.Documents.Select(d => d.Kind));
            // With the shift closed, another Z report fails with the Z-report message.
            var e = await Assert.ThrowsAsync<PrinterException>(() => printer.ReportAsync(ReportType.Z));
            Assert.Contains(Resources.AtolPrinter_Report_PrintingZReport, e.Message);
        }

        [Fact]
        public async Task CashInAndOut()
        {
            var (printer, kkt) = Connect("COM66");

            await printer.CashInAsync(500);
            await printer.CashOutAsync(200);
            // Taking out 1000 with only 300 in the drawer fails and leaves 300.
            await Assert.ThrowsAsync<PrinterException>(() => printer.CashOutAsync(1000));

            Assert.Equal(300m, kkt.Cash);
        }

        [Fact]
        public async Task TextQrFeedAndCutMakeOneDocument()
        {
            var (printer, kkt) = Connect("COM67");

            await printer.PrintLinesAsync(new[] { "Билет", "Ряд 5" }, Alignment.Center);
            await printer.PrintQrCodeAsync("T-42");
            await printer.FeedAsync();
            await printer.CutAsync();

            // Feed adds an empty line and Cut adds Kkt.CutMark; no document is left open
            // afterwards.
            Assert.Equal(new[] { "Билет", "Ряд 5", "[QR] T-42", "", Kkt.CutMark }, kkt.Paper);
            Assert.Null(kkt.Open);
        }

        [Fact]
        public async Task ReadinessListsEveryProblem()
        {
            var (printer, kkt) = Connect("COM68");
            // Passes with every sensor normal; the test then sets two problems.
            await printer.ReadyAsync();

            kkt.PaperPresent = false;
            kkt.CoverOpened = true;
            var e = await Assert.ThrowsAsync<PrinterException>(() => printer.ReadyAsync());

            Assert.Contains(Resources.AtolPrinter_IsReady_НетБумагиN, e.Message);
            // Both problems appear in one message, while the cutter, still working, is not
            // mentioned.
            Assert.Contains(Resources.AtolPrinter_IsReady_ОткрытаКрышкаN, e.Message);
            Assert.DoesNotContain(Resources.AtolPrinter_IsReady_ОшибкаОтрезчикаN, e.Message);
        }

        [Fact]
        public async Task CancelDropsTheOpenReceipt()
        {
            var (printer, kkt) = Connect("COM69");
            await printer.BeginCheckAsync(CheckType.Sell, null, null, null, null, null, true);
            await Add(printer, "Молоко", 1, 60, 0, Vat.Vat10);

            // Leaves no open document and no receipt among Documents.
            await printer.CancelCheckIfOpenAsync();

            Assert.Null(kkt.Open);
            Assert.DoesNotContain(kkt.Documents, d => d.Kind == "Кассовый чек");
        }
    }
}

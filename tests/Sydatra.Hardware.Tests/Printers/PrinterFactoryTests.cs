using Sydatra.Hardware.Printers;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    [Collection("VirtualPrinter")]
    public class PrinterFactoryTests
    {
        [Fact]
        public async Task VirtualPrinterWritesChecksToItsFileAndFailsWithItsErrorChance()
        {
            File.Delete(VirtualPrinter.FileName);
            using IPrinter printer = new VirtualPrinter(0, Templates.Liquid());
            await printer.BeginCheckAsync(CheckType.Sell, null, "Музей", "", "", "", true);
            await printer.AddCheckEntryAsync("Билет", 2, 250m, 0, 1, Vat.None, EntryType.Service, PaymentMode.Payment, null, null, null, null, null, null);
            var first = await printer.CloseCheckAsync("Спасибо", new Pay(500m, CheckPaymentType.Cash));
            await printer.ReportAsync(ReportType.Z);
            var second = await printer.CloseCheckAsync("", new Pay(1m, CheckPaymentType.Cash));
            Assert.Equal((1, 1, 1, 2), (first.CheckNumber, first.ShiftNumber, second.CheckNumber, second.ShiftNumber));
            Assert.Contains("Билет 2 x 250 - 0 None", File.ReadAllLines(VirtualPrinter.FileName));

            using IPrinter failing = new VirtualPrinter(100, Templates.Liquid());
            await Assert.ThrowsAsync<PrinterException>(() => failing.PrintLinesAsync(new[] { "x" }, Alignment.Left));
            await Assert.ThrowsAsync<PrinterException>(() => failing.CloseCheckAsync("", new Pay(1m, CheckPaymentType.Cash)));
        }
    }
}

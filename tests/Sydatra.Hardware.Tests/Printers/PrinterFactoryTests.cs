/*
 * Tests that PrinterFactory builds the expected printer class for each accepted DriverType and
 * refuses every other one, and that VirtualPrinter writes checks to its file and fails at its
 * configured error chance. The class is in the "VirtualPrinter" collection because it deletes and
 * reads the shared VirtualPrinter.FileName.
 */
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    [Collection("VirtualPrinter")]
    public class PrinterFactoryTests
    {
        [Fact]
        public void FactoryGivesEachAcceptedDriverItsPrinterAndRefusesTheOthers()
        {
            using var tremol = new TremolServer();
            using var host = new PrinterHostServer("kiosk-1");
            var factory = new PrinterFactory(new Cashier(), new MemoryStorage(), new LineCheckRenderer(), Templates.Liquid());
            // Accepted drivers and the class each must produce; Port and PortV3 both give
            // PortPrinter.
            var printers = new Dictionary<DriverType, Type>
            {
                [DriverType.Virtual] = typeof(VirtualPrinter), [DriverType.Zebra] = typeof(ZebraPrinter),
                [DriverType.RS232Ticket] = typeof(RS232TicketPrinter), [DriverType.Svelta] = typeof(SveltaPrinter),
                [DriverType.Shtrih] = typeof(ShtrihPrinter), [DriverType.Port] = typeof(PortPrinter), [DriverType.PortV3] = typeof(PortPrinter),
                [DriverType.Tremol] = typeof(TremolPrinter), [DriverType.AtolOnline] = typeof(Atol10Printer),
                [DriverType.AtolVirtualCheck] = typeof(AtolVirtualCheckPrinter), [DriverType.Proxy] = typeof(ProxyPrinter),
            };
            // Looping over every enum value means any DriverType missing from the map must be
            // refused by the factory.
            foreach (DriverType driver in Enum.GetValues(typeof(DriverType)))
            {
                // One settings object fills every field a driver might read: Tremol gets the
                // TremolServer URL, the rest the host address, plus remote and check-printer
                // settings for drivers that build a nested printer.
                var settings = new Settings
                {
                    Driver = driver, Port = "COM19", IpAddress = driver == DriverType.Tremol ? tremol.Url : host.Address,
                    RemotePrinterSettings = new Settings { IpAddress = host.Address }, CheckPrinterSettings = new Settings { Driver = DriverType.Virtual }
                };
                if (printers.TryGetValue(driver, out var type))
                {
                    // The using disposes each created printer before the next iteration.
                    using var printer = factory.Create(settings);
                    Assert.IsType(type, printer);
                }
                else
                {
                    // Refused drivers must fail both ways: CanCreate returns false and Create
                    // throws NotSupportedException.
                    Assert.False(factory.CanCreate(settings));
                    Assert.Throws<NotSupportedException>(() => factory.Create(settings));
                }
            }
        }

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
            // After the Z report the shift number rises from 1 to 2 and check numbering starts
            // again at 1.
            Assert.Equal((1, 1, 1, 2), (first.CheckNumber, first.ShiftNumber, second.CheckNumber, second.ShiftNumber));
            // A written entry line is text, quantity x price, "-" discount and the VAT name.
            Assert.Contains("Билет 2 x 250 - 0 None", File.ReadAllLines(VirtualPrinter.FileName));

            using IPrinter failing = new VirtualPrinter(100, Templates.Liquid());
            // With an error chance of 100, both printing and closing a check throw
            // PrinterException.
            await Assert.ThrowsAsync<PrinterException>(() => failing.PrintLinesAsync(new[] { "x" }, Alignment.Left));
            await Assert.ThrowsAsync<PrinterException>(() => failing.CloseCheckAsync("", new Pay(1m, CheckPaymentType.Cash)));
        }
    }
}

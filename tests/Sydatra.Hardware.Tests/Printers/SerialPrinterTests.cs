/*
 * Tests the serial ticket printers against a TicketPrinterDevice opened on a named port. Each
 * printer is pointed at the same port name with code page 866, and the bytes or status the device
 * records are compared. Each test uses its own port name. The device's settable flags and answer
 * byte drive the error paths.
 */
using System.Text;
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.Properties;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    public class SerialPrinterTests
    {
        private static readonly string[] Ticket = { "Билет", "№ 5" };

        /// <summary>
        /// Only the port and code page 866 are set; every other setting keeps its default.
        /// </summary>
        private static Settings On(string port) => new Settings { Port = port, CodePage = 866 };

        [Fact]
        public async Task Rs232TicketArrivesInTheConfiguredCodePage()
        {
            using var device = new TicketPrinterDevice("COM10", TicketPrinterDevice.Kind.Plain);
            using var printer = new RS232TicketPrinter(Templates.Liquid(), On("COM10"));
            await printer.PrintLinesAsync(Ticket, Alignment.Left);

            // Each line is followed by CR LF and encoded in code page 866.
            var expected = Encoding.GetEncoding(866).GetBytes("Билет\r\n№ 5\r\n");
            // WaitPrinted is given the expected byte count.
            Assert.Equal(expected, device.WaitPrinted(expected.Length));
        }

        [Fact]
        public async Task ZebraPrintsAndReadsItsHostStatus()
        {
            using var device = new TicketPrinterDevice("COM11", TicketPrinterDevice.Kind.Zebra);
            using var printer = new ZebraPrinter(Templates.Liquid(), On("COM11"));
            await printer.PrintLinesAsync(Ticket, Alignment.Left);
            // The 12 bytes are "Билет" (5) + CR LF (2) + "№ 5" (3) + CR LF (2).
            Assert.Equal(12, device.WaitPrinted(12).Length);

            // ReadyAsync reads the ~HS reply with SerialPort.Read(char[]), which under Mono 6.8 waits
            // for the whole 256-char buffer and times out; the flags it parses are checked here.
            var checkReady = typeof(ZebraPrinter).GetMethod("CheckReady", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // A status with no faults set makes CheckReady return without throwing.
            checkReady.Invoke(printer, new object[] { device.ZebraStatus().ToCharArray() });
            device.PaperOut = true;
            device.HeadUp = true;
            // Reflection wraps the thrown exception in TargetInvocationException, so the
            // PrinterException is taken from InnerException.
            var error = Assert.IsType<PrinterException>(Assert.Throws<System.Reflection.TargetInvocationException>(
                () => checkReady.Invoke(printer, new object[] { device.ZebraStatus().ToCharArray() })).InnerException);
            // Both faults are reported in one message.
            Assert.Contains(Resources.ZebraPrinter_PaperOut, error.Message);
            Assert.Contains(Resources.ZebraPrinter_HeadUp, error.Message);
        }

        [Fact]
        public async Task SveltaWaitsForAckAndReportsStatus()
        {
            using var device = new TicketPrinterDevice("COM12", TicketPrinterDevice.Kind.Svelta);
            using var printer = new SveltaPrinter(Templates.Liquid(), On("COM12"));
            // With the device's default state, ReadyAsync succeeds.
            await printer.ReadyAsync();
            await printer.PrintLinesAsync(Ticket, Alignment.Left);
            // Svelta sends the same CR LF-terminated 866 bytes as the plain RS232 printer.
            Assert.Equal(Encoding.GetEncoding(866).GetBytes("Билет\r\n№ 5\r\n"), device.Printed);

            // When the device answers with this byte after a print, the print fails and the
            // message shows the byte in hex.
            device.Answer = 0x15;
            var refused = await Assert.ThrowsAsync<PrinterException>(() => printer.PrintLinesAsync(Ticket, Alignment.Left));
            Assert.Contains("0x15", refused.Message);

            // With the cover open, ReadyAsync fails and the message includes the CoverOpen
            // resource text.
            device.CoverOpen = true;
            var error = await Assert.ThrowsAsync<PrinterException>(() => printer.ReadyAsync());
            Assert.Contains(Resources.CoverOpen, error.Message);
        }
    }
}

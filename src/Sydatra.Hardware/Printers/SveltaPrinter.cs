/*
 * Drives a serial ticket printer on top of the RS232 base class. Printing lets the base send the
 * lines, then waits for one reply byte. A value of 0x06 means success. The readiness check sends a
 * status query, reads a fixed 14-byte reply and turns set bits in its two-digit decimal fields
 * into messages. Every failure leaves as a PrinterException prefixed with the printer name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using static Sydatra.Hardware.Properties.Resources;

namespace Sydatra.Hardware.Printers
{
    public class SveltaPrinter : RS232TicketPrinter
    {
        public override bool SupportsPackPrinting => false;

        public SveltaPrinter(ITextDocumentRenderer renderer, IPrinterSettings settings) :
            base(renderer, settings)
        {
        }

        public override async Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
        {
            await base.PrintLinesAsync(lines, alignment);

            //wait for successful finish
            const int ack = 0x06;

            int readed;
            try
            {
                _serialPort.ReadTimeout = 10000;
                // Only the first reply byte is judged, and the read waits up to ten seconds before
                // its timeout exception is wrapped below.
                readed = _serialPort.ReadByte();
                if (readed == ack)
                {
                    return;
                }
            }
            catch (Exception e)
            {
                throw new PrinterException($"{Printer_Svelta} {e.Message}", e);
            }

            // This is reached only when the byte was not 0x06, and the raw value read fills the
            // format string.
            throw new PrinterException($"{Printer_Svelta} {string.Format(SveltaTicketPrintedWichError0x0X2, readed)}");
        }

        public override Task ReadyAsync()
        {
            try
            {
                InitPort();
                _serialPort.Write("<SBF>");
                _serialPort.ReadTimeout = 500;
                var response = new byte[14];
                int count = 0;
                // Read may return fewer bytes than asked, so the offset advances until all 14
                // arrive. A read that waits past 500 ms throws and is wrapped below.
                while (count < 14)
                {
                    count += _serialPort.Read(response, count, response.Length - count);
                }

                string reply = System.Text.Encoding.ASCII.GetString(response);
                if (!reply.StartsWith("<SBF,"))
                {
                    throw new PrinterException($"{Printer_Svelta} {string.Format(SveltaInvalidResponseFormat0, reply)}");
                }

                string message = "";
                // Fields after "<SBF," sit at characters 5-6, 7-8, 9-10 and 11-12. For "01" here,
                // 1 & 1 is set, so paper out is added.
                if ((byte.Parse(reply[5..7]) & 1) == 1)
                {
                    message += ZebraPrinter_PaperOut + Environment.NewLine;
                }

                // In the second field, bit 0 flags the head and bit 1 the cover, so "03" reports
                // both.
                byte flags = byte.Parse(reply[7..9]);
                if ((flags & 1) == 1)
                {
                    message += ZebraPrinter_HeadUp + Environment.NewLine;
                }

                if ((flags & 2) == 2)
                {
                    message += CoverOpen + Environment.NewLine;
                }

                // The third field tests bits 0, 1, 3 and 6, so "72" (64+8) reports voltage and
                // jam.
                flags = byte.Parse(reply[9..11]);
                if ((flags & 1) == 1)
                {
                    message += HeadTemperatureError + Environment.NewLine;
                }

                if ((flags & 2) == 2)
                {
                    message += Rs232ComError + Environment.NewLine;
                }

                if ((flags & (1 << 3)) == (1 << 3))
                {
                    message += PowerSupplyVoltageError + Environment.NewLine;
                }

                if ((flags & (1 << 6)) == (1 << 6))
                {
                    message += PaperJam + Environment.NewLine;
                }

                if ((byte.Parse(reply[11..13]) & (1 << 2)) == (1 << 2))
                {
                    message += RAMError + Environment.NewLine;
                }

                // All faults are gathered into one exception.
                if (!string.IsNullOrWhiteSpace(message)) 
                {
                     throw new PrinterException($"{Printer_Svelta} {message}");
                }
            }
            catch (PrinterException)
            {
                // This rethrows without wrapping again in the general handler.
                throw;
            }
            catch (Exception e)
            {
                throw new PrinterException($"{Printer_Svelta} {e.Message}", e);
            }

            return Task.CompletedTask;
        }

        private static readonly byte[] PrintStatusRequest = Encoding.UTF8.GetBytes("<S3>");

        private static readonly byte[] ReadyStatusRequest = Encoding.UTF8.GetBytes("<S1>");
    }
}

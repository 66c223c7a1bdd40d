/*
 * Sends plain text lines to a ticket printer over a serial port, which is created and opened on
 * first print with the configured port name and baud rate, 8 data bits, no parity, one stop bit
 * and XON/XOFF flow control. PrintLinesAsync encodes and writes the lines synchronously, then
 * returns an already completed task. ArgumentExceptions reach the caller unchanged, and other
 * failures are wrapped in PrinterException. Every cash-register, feed and cut operation finishes
 * at once without touching the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    using SerialPort = System.IO.Ports.SerialPort;

    public class RS232TicketPrinter : TextPrinterBase
    {
        /// <summary>
        /// Null until the first print and again after Dispose; InitPort creates it and opens it
        /// when needed.
        /// </summary>
        protected SerialPort? _serialPort;
        protected readonly IPrinterSettings _settings;
        public override bool SupportsPackPrinting => false;

        public override bool KeepAlive => false;

        public RS232TicketPrinter(ITextDocumentRenderer renderer, IPrinterSettings settings)
            : base(renderer)
        {
            _settings = settings;
        }

        /// <summary>
        /// Reuses an existing port object and reopens it if it was closed; a failure in Open
        /// reaches PrintLinesAsync, which wraps it.
        /// </summary>
        protected void InitPort()
        {
            if (this._serialPort == null)
            {
                this._serialPort = new SerialPort(SharedTools.GetPortName(_settings.Port), _settings.BaudRate, Parity.None, 8, StopBits.One)
                {
                    Handshake = Handshake.XOnXOff,
                };
            }

            if (!_serialPort.IsOpen)
            {
                _serialPort.Open();
            }
        }

        public override Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
        {
            if (lines is null)
                throw new ArgumentNullException(nameof(lines));
            try
            {
                InitPort();
                // Lines "A" and "B" become "A\r\nB\r\n", so the last line is also ended. A null
                // CodePage means UTF-8.
                var bytes = (_settings.CodePage == null ? Encoding.UTF8 : Encoding.GetEncoding(_settings.CodePage.Value))
                    .GetBytes(string.Join("\r\n", lines) + "\r\n");
                if (bytes.Length == 0) throw new ArgumentException("Tiket is empty");

                _serialPort!.Write(bytes, 0, bytes.Length);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The message starts with a localized resource prefix, and the original exception
                // is kept as the inner exception.
                throw new PrinterException(Properties.Resources.Printer_RS232 + " " + ex.Message, ex);
            }
            return Task.CompletedTask;
        }


        #region Not Supported

        /// <summary>
        /// This printer only prints text, so the operations below send nothing to the port and
        /// complete immediately.
        /// </summary>
        public override Task ReadyAsync()
        {
            return Task.CompletedTask;
        }

        public override Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price,
                 decimal discount,
                 int section, Vat vat, EntryType entryType, PaymentMode paymentMode, string inn, AgentType? agent, string principleName, string principlePhone, string comment, string? markingCode)
        {
            // Returns the marking code with status None (not checked) and zero or empty
            // values in the other fields; ValidateMarkAsync answers the same way.
            return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
        }

        public override Task<ValidateMarking> ValidateMarkAsync(string markingCode)
        {
            return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
        }

        public override Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string? header, string? contact, string? organizationName, string? organizationInn,
            bool printCheck)
        {
            return Task.CompletedTask;
        }

        public override Task CashInAsync(decimal sum)
        {
            return Task.CompletedTask;
        }

        public override Task CashOutAsync(decimal sum)
        {
            return Task.CompletedTask;
        }

        public override Task<CheckData> CloseCheckAsync(string? footer, params Pay[] pays)
        {
            // Returns a new CheckData, because no fiscal check was opened or closed.
            return Task.FromResult(new CheckData());
        }


        public override Task CutAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The port is released after base disposal and set to null, so a later print would make
        /// InitPort create a new port.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _serialPort?.Dispose();
            _serialPort = null;
        }

        public override Task FeedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task LongFeedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task OpenSessionAsync()
        {
            return Task.CompletedTask;
        }

        public override Task PrintQrCodeAsync(string qr)
        {
            return Task.CompletedTask;
        }

        public override Task ReportAsync(ReportType report)
        {
            return Task.CompletedTask;
        }

        public override Task CancelCheckIfOpenAsync()
        {
            return Task.CompletedTask;
        }

        #endregion

    }
}

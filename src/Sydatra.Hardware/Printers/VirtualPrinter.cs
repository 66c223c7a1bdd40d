/*
 * Virtual printer: writes what it is given to print into the text file VirtualPrinter.txt beside
 * the program, and fails any operation with the configured chance (ErrorChance, in percent).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Виртуальное устройство (пишет текст в файл)
    /// </summary>
    public class VirtualPrinter : TextPrinterBase
    {
        /// <summary>
        /// Static, so every VirtualPrinter instance in the process shares this lock. They all
        /// append to the same FileName, and the lock keeps their appends from interleaving.
        /// </summary>
        private static readonly object FileLock = new object();
        private readonly Random _random = new Random();
        /// <summary>
        /// Failure chance in percent. Write compares it with _random.Next(100), which returns
        /// 0..99. A value of 10 fails on 10 of the 100 possible draws, 0 never fails, and 100 or
        /// more always fails.
        /// </summary>
        private readonly int _errorChance;
        /// <summary>
        /// Check counter for the current shift. CloseCheckAsync advances it and a Z report resets
        /// it; _shiftNumber starts at 1 and only a Z report advances it.
        /// </summary>
        private int _checkNumber;
        private int _shiftNumber = 1;

        public VirtualPrinter(int errorChance, ITextDocumentRenderer renderer) : base(renderer)
        {
            _errorChance = errorChance;
        }

        /// <summary>
        /// Файл, в который пишется напечатанное
        /// </summary>
        public static string FileName => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VirtualPrinter.txt");

        public override bool SupportsPackPrinting => true;

        public override bool KeepAlive => false;

        /// <summary>
        /// The failure roll happens before the lock and the append, so a failed call writes
        /// nothing. Write is not async, so the expression-bodied overrides throw at call time,
        /// while async callers such as CloseCheckAsync return a faulted task. With no lines, the
        /// call still rolls for failure and appends nothing, though File.AppendAllLines still
        /// creates a missing file.
        /// </summary>
        private Task Write(params string[] lines)
        {
            if (_random.Next(100) < _errorChance)
            {
                throw new PrinterException(Resources.PrinterException_PrinterException_Unknown_printer_error);
            }
            lock (FileLock)
            {
                File.AppendAllLines(FileName, lines);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The check type and tax system share one line, and a null tax system prints as nothing.
        /// Header, organization name, INN and contact follow as separate lines. printCheck is not
        /// used.
        /// </summary>
        public override Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string header, string contact, string organizationName, string organizationInn, bool printCheck)
            => Write($"{checkType} {taxSystemType}", header, organizationName, organizationInn, contact);

        /// <summary>
        /// Only the text, quantity, price, discount, VAT and comment are written. For example,
        /// quantity 2, price 50 and discount 5 give "Milk 2 x 50 - 5 " followed by the VAT name.
        /// </summary>
        public override async Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price, decimal discount, int section, Vat vat, EntryType entryType, PaymentMode paymentMode, string inn, AgentType? agent, string principleName, string principlePhone, string comment, string markingCode)
        {
            await Write($"{text} {quantity} x {price} - {discount} {vat}", comment);
            // The marking code is not checked. It is echoed back with status None and zero codes.
            return new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, "");
        }

        /// <summary>
        /// Never calls Write, so it never fails by chance.
        /// </summary>
        public override Task<ValidateMarking> ValidateMarkAsync(string markingCode)
            => Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));

        public override async Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays)
        {
            // Each payment gives one "type amount" line and the footer comes last, so two payments
            // give three lines.
            await Write(pays.Select(p => $"{p.Type} {p.Amount}").Concat(new[] { footer }).ToArray());
            // The counter is pre-incremented and only after Write succeeds, so the first check of
            // a shift is 1 and a failed close uses up no number.
            return new CheckData { CheckNumber = ++_checkNumber, ShiftNumber = _shiftNumber, DateAndTime = DateTime.Now };
        }

        public override async Task ReportAsync(ReportType report)
        {
            // The line carries the shift number as it was before any advance. If Write throws, the
            // shift is not advanced.
            await Write($"{report} {_shiftNumber}");
            if (report == ReportType.Z)
            {
                // After a Z report the next CloseCheckAsync returns check 1 in the new shift.
                _shiftNumber++;
                _checkNumber = 0;
            }
        }

        public override Task CashInAsync(decimal sum) => Write($"+ {sum}");

        public override Task CashOutAsync(decimal sum) => Write($"- {sum}");

        /// <summary>
        /// Records the shift number but leaves it unchanged.
        /// </summary>
        public override Task OpenSessionAsync() => Write($"{_shiftNumber}");

        public override Task ReadyAsync() => Write();

        public override Task CancelCheckIfOpenAsync() => Write();

        /// <summary>
        /// Alignment is ignored.
        /// </summary>
        public override Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment) => Write(lines.ToArray());

        public override Task PrintQrCodeAsync(string qr) => Write($"QR {qr}");

        /// <summary>
        /// A cut is shown as one line of 32 dashes.
        /// </summary>
        public override Task CutAsync() => Write(new string('-', 32));

        public override Task FeedAsync() => Write("");

        /// <summary>
        /// A long feed is three empty lines, a plain feed one.
        /// </summary>
        public override Task LongFeedAsync() => Write("", "", "");
    }
}

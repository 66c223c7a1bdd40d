/*
 * Base of the printers that print text. PrintDocumentAsync renders the model through the
 * printer's ITextDocumentRenderer and plays the document back: text lines go to PrintLinesAsync,
 * a line "{{ PrintQr x }}" to PrintQrCodeAsync(x) and a line "{{ Cut }}" to CutAsync.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Базовый класс текстового принтера
    /// </summary>
    public abstract class TextPrinterBase : HardwareBase, IPrinter
    {
        /// <summary>
        /// Matches only a whole trimmed line with single spaces. The greedy group takes everything
        /// in between, so "{{ PrintQr abc }}" yields "abc".
        /// </summary>
        private static readonly Regex QrCommand = new Regex(@"^\{\{ PrintQr (.*) \}\}$");
        /// <summary>
        /// Compared with the trimmed line, so surrounding spaces are allowed but inner spacing must
        /// match exactly.
        /// </summary>
        private const string CutCommand = "{{ Cut }}";

        private readonly ITextDocumentRenderer _renderer;

        protected TextPrinterBase(ITextDocumentRenderer renderer)
        {
            _renderer = renderer;
        }

        /// <summary>
        /// Exposes the text renderer through the general renderer interface.
        /// </summary>
        public IPrinterDocumentRenderer Renderer => _renderer;

        public abstract bool SupportsPackPrinting { get; }

        public abstract bool KeepAlive { get; }

        public abstract Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string header, string contact, string organizationName, string organizationInn, bool printCheck);

        public abstract Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price, decimal discount, int section, Vat vat, EntryType entryType, PaymentMode paymentMode, string inn, AgentType? agent, string principleName, string principlePhone, string comment, string markingCode);

        public abstract Task<ValidateMarking> ValidateMarkAsync(string markingCode);

        public abstract Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays);

        public abstract Task ReportAsync(ReportType report);

        public abstract Task CashInAsync(decimal sum);

        public abstract Task CashOutAsync(decimal sum);

        public abstract Task OpenSessionAsync();

        public abstract Task ReadyAsync();

        public abstract Task CancelCheckIfOpenAsync();

        public abstract Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment);

        public abstract Task PrintQrCodeAsync(string qr);

        public abstract Task CutAsync();

        public abstract Task FeedAsync();

        public abstract Task LongFeedAsync();

        /// <summary>
        /// Text lines are buffered and flushed to PrintLinesAsync before each command, keeping
        /// order: "A", "B", "{{ Cut }}", "C" gives PrintLinesAsync(A, B), then CutAsync, then
        /// PrintLinesAsync(C).
        /// </summary>
        public async Task PrintDocumentAsync<TModel>(TModel model)
        {
            var document = await _renderer.RenderAsync(model);
            var lines = new List<string>();
            foreach (var line in await document.ToTextAsync())
            {
                // Trimming is only for matching; the original line, spaces included, is what gets
                // buffered.
                var command = line.Trim();
                var qr = QrCommand.Match(command);
                if (!qr.Success && command != CutCommand)
                {
                    lines.Add(line);
                    continue;
                }

                if (lines.Count > 0)
                {
                    await PrintLinesAsync(lines, Alignment.Left);
                    // A new list is created instead of clearing the old one, so the list already
                    // handed to PrintLinesAsync is never changed afterwards.
                    lines = new List<string>();
                }

                if (qr.Success)
                {
                    await PrintQrCodeAsync(qr.Groups[1].Value);
                }
                else
                {
                    await CutAsync();
                }
            }

            // Lines after the last command are flushed here, so a document with no commands prints
            // in a single call.
            if (lines.Count > 0)
            {
                await PrintLinesAsync(lines, Alignment.Left);
            }
        }
    }
}

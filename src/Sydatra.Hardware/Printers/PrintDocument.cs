/*
 * A document rendered from a text template: its lines, where a line "{{ PrintQr x }}" stands for a
 * QR code and "{{ Cut }}" for a cut (TextPrinterBase plays them back).
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Текстовый документ для печати
    /// </summary>
    public class PrintDocument : IPrintDocument
    {
        private readonly IReadOnlyList<string> _lines;

        public PrintDocument(IReadOnlyList<string> lines)
        {
            _lines = lines;
        }

        public Task<IReadOnlyList<string>> ToTextAsync()
        {
            return Task.FromResult(_lines);
        }
    }
}

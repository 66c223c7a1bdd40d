/*
 * Overrides the base Atol printer's receipt opening and its text and QR output, then delegates the
 * remaining work to it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers
{
    public class AtolVirtualCheckPrinter : AtolPrinter
    {
        public AtolVirtualCheckPrinter(ITextDocumentRenderer renderer, IPrinterSettings settings, ICashier cashier) : base(renderer, settings, cashier) { }

        public override Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType,
            string comment, string contact, string organizationName, string organizationInn, bool printCheck)
        {
            // Blank or whitespace-only contacts throw before the base class is called, so no
            // receipt is opened.
            if (string.IsNullOrWhiteSpace(contact))
                throw new ArgumentException(Resources.AtolPrinter_VoidContact);

            // The caller's printCheck value is discarded and false is always passed on.
            return base.BeginCheckAsync(checkType, taxSystemType, comment, contact,
                organizationName, organizationInn, false);
        }

        /// <summary>
        /// Both the protected and public line overrides are emptied, so neither path sends text.
        /// </summary>
        protected override void PrintLines(string lines) { }

        public override Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment) => Task.CompletedTask;

        public override Task PrintQrCodeAsync(string qr) => Task.CompletedTask;
    }
}

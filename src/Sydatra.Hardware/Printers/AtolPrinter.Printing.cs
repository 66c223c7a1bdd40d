/*
 * Sends text, blank feed lines and a barcode to the Atol driver by setting Driver properties and
 * then calling a print method, so each call uses whatever properties were set last. Text lines are
 * checked with AssertResult; feed lines are not. Every public method here runs synchronously and
 * returns an already completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers
{

    public partial class AtolPrinter : TextPrinterBase, IPrinter
    {

        #region Methods - Others

        /// <summary>
        /// Wrap and alignment are set again before each PrintString. The first line with a nonzero
        /// result stops the loop with AssertResult's exception, so no later line is printed.
        /// </summary>
        private void PrintLinesInternal(IEnumerable<string> lines, int wrap, Alignment alignment)
        {
            foreach (string line in lines)
            {
                Driver.Caption = line;
                Driver.TextWrap = wrap;
                Driver.Alignment = (int)alignment;
                Driver.PrintString();
                AssertResult(Resources.AtolPrinter_PrintLinesInternal_PrintingLine);
            }
        }

        public override Task PrintQrCodeAsync(string qr)
        {
            Driver.BeginDocument();
            Driver.Barcode = qr;
            Driver.BarcodeType = 84;
            Driver.Height = 50;
            Driver.AutoSize = true;
            Driver.Alignment = 1;
            Driver.Scale = 300;
            Driver.BarcodeControlCode = false;
            Driver.PrintBarcodeText = 0;
            Driver.PrintPurpose = 1;
            Driver.CorrectionLevel = 2;
            Driver.PrintBarcode();
            // EndDocument runs in finally, so the document is closed even when the barcode result
            // check throws.
            try
            {
                AssertResult(Resources.AtolPrinter_PrintQrCode_PrintingBarcode);
            }
            finally
            {
                Driver.EndDocument();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Each feed line is a single space printed as a string; a count of zero or less prints
        /// nothing.
        /// </summary>
        private void FeedInternal(int lines)
        {
            for (var i = 0; i < lines; i++)
            {
                Driver.Caption = " ";
                Driver.TextWrap = 0;
                Driver.Alignment = 1;
                Driver.PrintString();
            }
        }

        public override Task FeedAsync()
        {
            FeedInternal(2);
            return Task.CompletedTask;
        }

        public override Task LongFeedAsync()
        {
            FeedInternal(6);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Does nothing on this printer; the task completes at once.
        /// </summary>
        public override Task CancelCheckIfOpenAsync()
        {
            return Task.CompletedTask;
        }

        public override bool SupportsPackPrinting => false;

        public override bool KeepAlive => false;

        #endregion Methods - Others

    }
}

/*
 * Holds the Atol printer's common steps. AssertResult turns a nonzero driver result into a
 * PrinterException, disposal disables the driver and drops it, and the line-printing and cut
 * methods build on PrintLinesInternal and FeedInternal.
 */
using Sydatra.Hardware.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Представляет текстовый принтер ФПУ ПСНБУ (АТОЛ).
    /// </summary>
    public partial class AtolPrinter : TextPrinterBase
    {

        private void AssertResult(string reason)
        {
            if (Driver.ResultCode == 0) return;

            var resultCode = Driver.ResultCode;
            var resultDescription = Driver.ResultDescription;

            // For any nonzero code except -1, -3, -11 and -14, the open check is cancelled and the
            // mode reset before throwing. The message joins the prefix, the reason, the code in
            // brackets and the driver's description.
            if (resultCode != -1 && resultCode != -3 && resultCode != -11 && resultCode != -14)
            {
                Driver.CancelCheck();
                Driver.ResetMode();
            }

            throw new PrinterException(resultCode, string.Format("{0} {1}: [{2}] {3}", Properties.Resources.Printer_Atol_8, reason, resultCode, resultDescription));
        }

        protected override void Dispose(bool disposing)
        {
            DisposePrinterObject();

            base.Dispose(disposing);
        }

        private void DisposePrinterObject()
        {
            // The null check makes a second call do nothing, because _driver is cleared after the
            // device is disabled.
            if (_driver != null)
            {
                _driver.DeviceEnabled = false;

                _driver = null;
            }
        }

        protected virtual void PrintLines(string? lines)
        {
            if (!string.IsNullOrEmpty(lines))
            {
                // "\r\n" comes first, so a Windows line end counts as one break; empty parts are
                // kept, so "a\n\nb" prints a, an empty line and b.
                PrintLinesInternal(lines.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 1, default);
            }
        }
        public override Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
        {
            Driver.BeginDocument();
            PrintLinesInternal(lines, 0, alignment);
            int trailingEmptyLines = lines
            .Reverse()
            .TakeWhile(x => string.IsNullOrWhiteSpace(x))
            .Count();

            Driver.EndDocument();

            return Task.CompletedTask;
        }

        public override Task CutAsync()
        {
            FeedInternal(6);
            Driver.PartialCut();

            return Task.CompletedTask;
        }

    }
}

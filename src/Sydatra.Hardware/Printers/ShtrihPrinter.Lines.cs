/*
 * Checks readiness and prints plain text through non-fiscal documents. Both public methods first
 * reset any open document with CancelCheckIfOpen. PrintLinesAsync wraps all lines in one
 * BeginDocument/OpenNonfiscalDocument pair and hands them to PrintLinesInternal, which prints and
 * checks each line.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;

namespace Sydatra.Hardware.Printers
{
    public partial class ShtrihPrinter : TextPrinterBase
    {
        public override Task ReadyAsync()
        {
            CancelCheckIfOpen();
            Driver.GetECRStatus();
            AssertResult(Properties.Resources.ShtrihPrinter_ReadyAsync_ChekingPrinterIsReady);
            // Paper is reported missing only when both the ribbon presence flag and the optical
            // sensor read false.
            if (Driver.ReceiptRibbonIsPresent == false
                && Driver.ReceiptRibbonOpticalSensor == false)
            {
                throw new PrinterException(Properties.Resources.Printer_Shtrih + " " + Properties.Resources.AtolPrinter_IsReady_НетБумагиN);
            }

            var resultCodeDesc = Driver.ResultCodeDescription;
            var resultCode = Driver.ResultCode;
            if (resultCode != 0)
            {
                throw new PrinterException($"{Properties.Resources.Printer_Shtrih} {resultCodeDesc}");
            }
            return Task.CompletedTask;
        }


        public override Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
        {
            CancelCheckIfOpen();
            // Null or empty input prints nothing and opens no document.
            if (lines != null && lines.Count() != 0)
            {
                Driver.BeginDocument();
                Driver.OpenNonfiscalDocument();
                foreach (var chunk in lines)
                {
                    // Each entry is split again on CRLF or LF, so "a\r\nb\n" yields "a", "b" and
                    // an empty line, each printed with wrapping on.
                    PrintLinesInternal(chunk.Split(new string[] {"\r\n", "\n"}, StringSplitOptions.None), 1, Alignment.Left);
                }
                Driver.CloseNonFiscalDocument();
                Driver.EndDocument();
            }
            return Task.CompletedTask;
        }


        private void PrintLinesInternal(IEnumerable<string> lines, int wrap, Alignment alignment)
        {
            foreach (var line in lines)
            {
                Driver.StringForPrinting = line;
                if (wrap != 0)
                {
                    Driver.WrapStrings = true;
                }
                else
                {
                    Driver.WrapStrings = false;
                }

                // A failed line throws through AssertResult, which resets the open non-fiscal
                // document before throwing.
                Driver.PrintString();
                AssertResult(Properties.Resources.AtolPrinter_PrintLinesInternal_PrintingLine);
            }
            Driver.StringForPrinting = null;
        }
    }

}

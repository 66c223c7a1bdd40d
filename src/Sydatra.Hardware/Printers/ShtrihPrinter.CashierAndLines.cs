/*
 * Writes the cashier name into a printer table after cancelling any open check, and prints
 * multi-line text through PrintLinesInternal. The text is split on "\r\n" and "\n" only, so a lone
 * "\r" stays inside its line.
 */
using System;
using System.Drawing.Imaging;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers;

public partial class ShtrihPrinter : TextPrinterBase
{

    private void WriteCashier()
    {
        CancelCheckIfOpen();

        if (!string.IsNullOrEmpty(_cashier.Name))
        {
            WriteTable(2, 30, 2, _cashier.Name);
            AssertResult(string.Format(Resources.AtolPrinter_SetMode_WritingCashierName0, _cashier.Name));
        }
    }

    private void PrintLines(string lines)
    {
        if (!string.IsNullOrEmpty(lines))
        {
            // Начинаем печать строки на кассовой ленте
            string[] stringLines = lines.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            PrintLinesInternal(stringLines, 1, Alignment.Left);
        }
        else
        {
            // Empty or null text clears StringForPrinting instead of printing anything.
            Driver.StringForPrinting = null;
        }
    }
}

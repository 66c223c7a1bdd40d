/*
 * Switches the device between normal and test printing by writing a table field, retrying on
 * result code 80.
 */
#region using

using System.IO.Ports;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using System;
using Microsoft.Extensions.Logging;
using Sydatra.Hardware.Properties;
#endregion

namespace Sydatra.Hardware.Printers;

public partial class ShtrihPrinter : TextPrinterBase
{
    /// <summary>
    /// Makes up to five tries: 0 ends the loop, and 80 waits 1 s and retries except on the fifth
    /// try. 93 ends silently, and anything else throws via AssertResult. For example, 80, 80, 0
    /// succeeds after two waits.
    /// </summary>
    private async Task SetPrintDocument(bool print)
    {
        for (int i = 0; i < 5; i++)
        {
            WriteTable(17,1,7,printMode:print?PrintMode.Print:PrintMode.TestPrint);
            if (Driver.ResultCode == 0) break;
            if (Driver.ResultCode == 80 && i < 4) await Task.Delay(1000);
            else
            {
                if (Driver.ResultCode == 93) break;
                AssertResult(string.Format(Resources.ShtrihPrinter_BeginCheckAsync_ReceiptShouldBePrinted0, print));
            }

        }
    }
}

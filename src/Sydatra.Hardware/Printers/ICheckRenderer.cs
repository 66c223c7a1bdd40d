/*
 * Renders a CheckDocument or PrinterCounters into text lines for a given character width.
 */
using System.Collections.Generic;

namespace Sydatra.Hardware.Printers
{
    public interface ICheckRenderer
    {
        IEnumerable<string> RenderCheck(CheckDocument check, int width);
        IEnumerable<string> RenderReport(PrinterCounters counters, int width);
    }
}

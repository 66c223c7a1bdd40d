/*
 * A rendered document meant for a system printer; it carries its text lines like PrintDocument.
 */
using System.Collections.Generic;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Документ для печати на системном принтере
    /// </summary>
    public class SystemPrintDocument : PrintDocument
    {
        public SystemPrintDocument(IReadOnlyList<string> lines) : base(lines)
        {
        }
    }
}

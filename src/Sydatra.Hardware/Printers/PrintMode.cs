/*
 * Whether the Shtrih printer prints the next document or only sends it to the fiscal storage
 * (table 17, row 1, field 7: 1 skips printing the next document).
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Режим печати документа
    /// </summary>
    public enum PrintMode
    {
        /// <summary>
        /// Документ печатается
        /// </summary>
        Print = 0,
        /// <summary>
        /// Документ не печатается (электронный чек)
        /// </summary>
        TestPrint = 1
    }
}

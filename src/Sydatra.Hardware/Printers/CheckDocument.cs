/*
 * A whole check as BeginCheckAsync, AddCheckEntryAsync and CloseCheckAsync build it, for printers
 * that send it on or render it themselves.
 */
using System.Collections.Generic;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Документ чека
    /// </summary>
    public class CheckDocument
    {
        public CheckType Type { get; set; }
        public TaxSystemType? TaxSystemType { get; set; }
        public string Header { get; set; }
        public string Contact { get; set; }
        public string OrganizationName { get; set; }
        public string OrganizationInn { get; set; }
        public string Footer { get; set; }
        public bool PrintCheck { get; set; }
        public List<CheckEntry> Entries { get; set; } = new List<CheckEntry>();
        public Pay[] Pays { get; set; }
        /// <summary>
        /// Фискальные данные закрытого чека
        /// </summary>
        public CheckData CheckData { get; set; }
    }
}

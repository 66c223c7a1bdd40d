/*
 * Shift counters that a printer without its own fiscal memory keeps for the X and Z reports.
 */
using System.Collections.Generic;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Счётчики смены
    /// </summary>
    public class PrinterCounters
    {
        /// <summary>
        /// Наличные в кассе
        /// </summary>
        public decimal Cash { get; set; }
        public decimal CashIn { get; set; }
        public decimal CashOut { get; set; }
        public int CashInNumber { get; set; }
        public int CashOutNumber { get; set; }
        public int Sells { get; set; }
        public int Returns { get; set; }
        public int SessionNumber { get; set; }
        /// <summary>
        /// Налоги продаж по ставкам
        /// </summary>
        public IDictionary<Vat, decimal> TaxSells { get; set; } = new Dictionary<Vat, decimal>();
        /// <summary>
        /// Налоги возвратов по ставкам
        /// </summary>
        public IDictionary<Vat, decimal> TaxReturns { get; set; } = new Dictionary<Vat, decimal>();
        public List<Payment> Payments { get; set; } = new List<Payment>();
    }
}

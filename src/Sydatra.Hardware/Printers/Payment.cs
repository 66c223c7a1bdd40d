/*
 * A payment total kept in PrinterCounters: payment type, amount and the kind of check it came from.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Сумма оплат одного типа за смену
    /// </summary>
    public class Payment
    {
        public CheckPaymentType PaymentType { get; set; }
        public decimal Amount { get; set; }
        public CheckType Type { get; set; }
    }
}

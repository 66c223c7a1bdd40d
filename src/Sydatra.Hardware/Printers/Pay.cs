/*
 * One payment form of a check: an amount and its payment type.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Оплата чека
    /// </summary>
    public class Pay
    {
        public Pay(decimal amount, CheckPaymentType type)
        {
            Amount = amount;
            Type = type;
        }

        /// <summary>
        /// Сумма
        /// </summary>
        public decimal Amount { get; }
        /// <summary>
        /// Тип оплаты
        /// </summary>
        public CheckPaymentType Type { get; }
    }
}

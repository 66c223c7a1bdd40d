namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Отвечает за признак расчёта
    /// </summary>
    public enum PaymentMode
    {
        /// <summary>
        /// Предоплата 100%
        /// </summary>
        FullPrepayment = 1,

        /// <summary>
        /// Частичная оплата
        /// </summary>
        PartialPrepayment = 2,

        /// <summary>
        /// Аванс
        /// </summary>
        Advance = 3,
        /// <summary>
        /// Полная оплата
        /// </summary>
        Payment = 4,

        /// <summary>
        /// Частичная оплата и кредит
        /// </summary>
        PartialPaymentAndCredit = 5,

        /// <summary>
        /// Передача в кредит
        /// </summary>
        Credit = 6,

        /// <summary>
        /// Полная оплата после кредита
        /// </summary>
        CreditPayment = 7
    }
}

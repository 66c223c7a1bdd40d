namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Служит для обозначения типа оплаты
    /// </summary>
    public enum CheckPaymentType
    {
        /// <summary>
        /// Неизвестный тип оплаты. При таком типе у чека сбрасывается сумма.
        /// </summary>
        Unknown,
        /// <summary>
        /// Нал
        /// </summary>
        Cash,
        /// <summary>
        /// Безнал
        /// </summary>
        Electronic,
        /// <summary>
        /// Аванс
        /// </summary>
        Advance,
        /// <summary>
        /// Кредит
        /// </summary>
        Credit,
        /// <summary>
        /// Встречное предоставление
        /// </summary>
        Oncoming
    }
}

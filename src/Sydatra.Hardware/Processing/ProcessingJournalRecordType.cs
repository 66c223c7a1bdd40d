namespace Sydatra.Hardware.Processing
{
    /// <summary>
    /// Тип транзакции в журнале эквайринга
    /// </summary>
    public enum ProcessingJournalRecordType
    {
        /// <summary>
        /// Запрос оплаты
        /// </summary>
        Sell,
        /// <summary>
        /// Запрос возврата по RRN
        /// </summary>
        Return,
        /// <summary>
        /// Отмена транзакции
        /// </summary>
        Cancel,
        /// <summary>
        /// Фиксация средств на карте (двухстадийная транзакция)
        /// </summary>
        PreAuth,
        /// <summary>
        /// Завершение двухстадийной транзакции
        /// </summary>
        Finish,
        /// <summary>
        /// Выдача средств по карте
        /// </summary>
        CashOut,
        /// <summary>
        /// Запрос перевода средств с карты на карту
        /// </summary>
        Transfer
    }
}

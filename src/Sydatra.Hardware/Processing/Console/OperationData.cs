namespace Sydatra.Hardware.Processing.Console
{
    /// <summary>
    /// Данные операции, передаваемые утилите процессинга в файле in.json
    /// </summary>
    public class OperationData
    {
        /// <summary>Сумма операции в копейках</summary>
        public int Amount { get; set; }

        /// <summary>Идентификатор транзакции для отмен и возвратов</summary>
        public string? TransactionId { get; set; }

        /// <summary>Результат Pre-Auth для продажи</summary>
        public PreAuthResult? PreAuth { get; set; }
    }
}

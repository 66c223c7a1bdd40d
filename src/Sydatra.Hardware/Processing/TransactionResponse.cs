using Newtonsoft.Json;

namespace Sydatra.Hardware.Processing
{
    /// <summary>Результат банковской транзакции: её идентификатор и слипы для печати</summary>
    public class TransactionResponse
    {
        /// <summary>
        /// Создать результат транзакции
        /// </summary>
        /// <param name="transactionId">Идентификатор транзакции для последующих отмен и возвратов</param>
        /// <param name="checks">Слипы транзакции, каждый слип - набор строк</param>
        [JsonConstructor]
        public TransactionResponse(string transactionId, string[][] checks)
        {
            TransactionId = transactionId;
            Checks = checks;
        }

        /// <summary>Идентификатор транзакции</summary>
        public string TransactionId { get; }

        /// <summary>Слипы транзакции</summary>
        public string[][] Checks { get; }
    }
}

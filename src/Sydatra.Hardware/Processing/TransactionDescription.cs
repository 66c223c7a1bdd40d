using Newtonsoft.Json;

namespace Sydatra.Hardware.Processing
{
    /// <summary>Итог по типу операций в отчёте инкассации</summary>
    public class TransactionDescription
    {
        /// <summary>
        /// Создать итог по типу операций
        /// </summary>
        /// <param name="type">Название типа операции</param>
        /// <param name="count">Количество операций</param>
        /// <param name="amount">Сумма операций в копейках</param>
        [JsonConstructor]
        public TransactionDescription(string type, int count, int amount)
        {
            Type = type;
            Count = count;
            Amount = amount;
        }

        /// <summary>Название типа операции</summary>
        public string Type { get; }

        /// <summary>Количество операций</summary>
        public int Count { get; }

        /// <summary>Сумма операций в копейках</summary>
        public int Amount { get; }
    }
}

/*
 * Holds the data needed to print a duplicate encashment receipt: the receipt's text lines plus the
 * encashment transactions behind them. Newtonsoft rebuilds it from JSON through the marked
 * constructor. Nothing can change either array reference after construction. The check lines are
 * required, while the transaction list is stored exactly as given.
 */
using Newtonsoft.Json;

namespace Sydatra.Hardware.Processing
{
    /// <summary>
    /// Структура для сбора данных при печати дубликата чека инкассации
    /// </summary>
    public class EncashmentResponse
    {
        /// <summary>
        /// Создать стркуктуру данных необходимых для печати отчета код утилиты должен выгрузить его из хранилища для печати
        /// </summary>
        /// <param name="checkLines">Строки чека, которые больше акого содержат информации</param>
        /// <param name="transactions">транзакции инкасации, позволяющие при печати дубликата не хранить транзакций на диске терминала</param>
        [JsonConstructor]
        public EncashmentResponse(string[] checkLines, TransactionDescription[] transactions)
        {
            // A null array throws here, so JSON that lacks the check lines fails to deserialize
            // rather than producing an object with nothing to print.
            CheckLines = checkLines ?? throw new System.ArgumentNullException(nameof(checkLines));
            // Not checked, so a missing transactions array stays null and readers must handle that
            // case.
            Transactions = transactions;
        }

        /// <summary>Строки чека, которые больше акого содержат информации</summary>
        public string[] CheckLines {get;}

        /// <summary>транзакции инкасации, позволяющие при печати дубликата не хранить транзакций на диске терминала</summary>
        public TransactionDescription[] Transactions {get;}
    }
}

/*
 * Contract for a card payment terminal driver. Sell takes a PreAuthResult, which comes from an
 * earlier PreAuth call. A pending sale is then finished with ConfirmSell or rolled back with
 * CancelSell, each given the transaction id and amount. Returns, cancels and same-shift returns
 * also take a transaction id plus an integer amount.
 */
using Sydatra;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Processing
{
    /// <summary>
    /// Base interface for processing
    /// </summary>
    public interface IProcessingWorker : IHardware, INotificator, IState, IDisposable
    {
        /// <summary>
        /// A .NET event alongside the inherited INotificator and IState members. The worker holds a
        /// reference to each handler until it is removed.
        /// </summary>
        event EventHandler<MessageChangedEventArgs> MessageChanged;

        /// <summary>
        /// Ручной вход в терминал
        /// </summary>
        Task Login();
        /// <summary>
        /// Инкассация 
        /// </summary>
        Task<EncashmentResponse> Encashment();

        /// <summary>
        /// Проведение продажи (само-инкссирующие терминалы или Pre-Auth)
        /// </summary>
        Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = null);
        /// <summary>
        /// Отмена не завершённой транзакции продажи (двухстадийность, само-инкссирующие)
        /// </summary>
        Task<TransactionResponse> CancelSell(string transactionId, int amount);
        /// <summary>
        /// Завершение двухстадийной транзакции продажи  (двухстадийность, само-инкссирующие)
        /// </summary>
        Task<TransactionResponse> ConfirmSell(string transactionId, int amount);
        /// <summary>
        /// Транзакция возврата в самоинкассацию
        /// </summary>
        Task<TransactionResponse> Return(string transactionId, int amount);
        /// <summary>
        /// Транзакция Cancel для самоинкассирующей возвратов
        /// </summary>
        Task<TransactionResponse> CancelTransaction(string transactionId, int amount);

        /// <summary>
        /// Возврат в текущей смене в самоинкассацию
        /// </summary>
        Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount);

        /// <summary>
        /// Returns the terminal report as an array of strings; GetDetailedReport is the detailed
        /// variant.
        /// </summary>
        Task<string[]> GetReport();
        Task<string[]> GetDetailedReport();

        /// <summary>
        /// Запрос Pre-Auth
        /// </summary>
        Task<PreAuthResult> PreAuth(int amount);
        /// <summary>
        /// Признак того что поддерживается
        /// получение журнала транзакций эквайринга
        /// </summary>
        bool SupportsJournal { get; }

        /// <summary>
        /// Capability flags read before choosing a cancel path, in the same way SupportsJournal is
        /// read before calling GetJournal.
        /// </summary>
        bool SupportsSellEmergencyCancel { get; }
        bool SupportsUniversalCancel { get; }
        bool SupportUserCancelation { get; }

        /// <summary>
        /// Получить журнал транзакций эквайринга
        /// </summary>
        Task<IEnumerable<ProcessingJournalRecord>> GetJournal();

        /// <summary>
        /// Turns one record from GetJournal into the transaction id string of the kind that
        /// CancelSell, ConfirmSell, Return, CancelTransaction and CurrentShiftReturn accept.
        /// </summary>
        string GetTransactionId(ProcessingJournalRecord processingJournalRecord);
    }
}

/*
 * Performs the payment operations in process by calling CommandWrapper directly, each call moved
 * onto the thread pool by Exec. Transaction IDs are expected as "RRN;AuthCode": commit and
 * rollback use the auth code part, refunds use the RRN part. After each purchase that is not a
 * loyalty first call, SuspendTransaction is called with the amount, and ConfirmSell or CancelSell
 * later call CommitTransaction or RollBackTransaction with the auth code.
 */
using Sydatra.Hardware.Processing.SbPilot;
using Microsoft.Extensions.Logging;

namespace Sydatra.Hardware.Processing;

internal sealed class SbPilotProcessingWorker : HardwareBase, IProcessingWorker
{
    private readonly ILoggerFactory _loggerFactory;

    public SbPilotProcessingWorker(ILoggerFactory loggerFactory)
    {
        _loggerFactory = loggerFactory;
    }

    /// <summary>
    /// Appends a timestamped line with cmd, the pointer value and par2 to PilotCallback.log in the
    /// current working directory, and returns 0.
    /// </summary>
    private static int PilotCallback(int cmd, IntPtr data, int par2)
    {
        File.AppendAllText("PilotCallback.log", $"{DateTime.Now:G}: {cmd}: [{data}], [{par2}]{Environment.NewLine}");
        return 0;
    }

    /// <summary>
    /// Смена какой-либо информации на ПИН-паде
    /// </summary>
    public event EventHandler<MessageChangedEventArgs>?  MessageChanged;
    
    public bool SupportsJournal => false;

    public bool SupportsSellEmergencyCancel => false;

    public bool SupportsUniversalCancel => false;

    public bool SupportUserCancelation => false;

    /// <summary>
    /// Needs an ID with a ';'; only the auth code at index 1 is passed on, and the same ID returns
    /// with no slips.
    /// </summary>
    public async Task<TransactionResponse> CancelSell(string transactionId, int amount)
    {
            return await Exec(() =>
            {
                CommandWrapper.RollBackTransaction(amount, transactionId.Split(';')[1]);
                return new TransactionResponse(transactionId, Array.Empty<string[]>());
            });
    }

    public Task<TransactionResponse> CancelTransaction(string transactionId, int amount)
    {
        throw new ProcessingException("Universal transaction cancellation is not supported");
    }

    public async Task<TransactionResponse> ConfirmSell(string transactionId, int amount)
    {
            return await Exec(() =>
            {
                CommandWrapper.CommitTransaction(amount, transactionId.Split(';')[1]);
                return new TransactionResponse(transactionId, Array.Empty<string[]>());
            });
    }

    /// <summary>
    /// Uses the RRN part, index 0, of the ID for the refund.
    /// </summary>
    public async Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount)
    {
            return await Exec(() =>
                CommandWrapper.ToResponse(
                    CommandWrapper.ReturnAmountToCard(amount, transactionId.Split(';')[0])
                )
            );
    }

    public async Task<EncashmentResponse> Encashment()
    {
            return await Exec(() =>
                CommandWrapper.CloseDay()
            );
    }

    public Task<string[]> GetDetailedReport()
    {
        return GetReport();
    }

    public Task<IEnumerable<ProcessingJournalRecord>> GetJournal()
    {
        return Task.FromResult(Enumerable.Empty<ProcessingJournalRecord>());
    }

    public async Task<string[]> GetReport()
    {
        return await Exec(() => CommandWrapper.GetFullReport());
    }

    public Task Login()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// When IsSpasiboFirstCall accepts the error code, the result carries the loyalty card and hash
    /// and nothing is suspended; otherwise the purchase is suspended for the amount and only the
    /// response is kept.
    /// </summary>
    public async Task<PreAuthResult> PreAuth(int amount)
    {
            return await Exec(() =>
            {
                var answer = CommandWrapper.Authorization(amount, out var loyalityCard);
                if (CommandWrapper.IsSpasiboFirstCall(answer.ErrorCode))
                {
                    return new PreAuthResult
                    {
                        Amount = amount,
                        LoyalityCard = loyalityCard.ToString(),
                        Hash = answer.Hash,
                        Response = CommandWrapper.ToResponse(answer)
                    };
                }

                CommandWrapper.SuspendTransaction(amount);
                return new PreAuthResult
                {
                    Amount = amount,
                    Response = CommandWrapper.ToResponse(answer)
                };
            });
    }

    public Task<TransactionResponse> Return(string transactionId, int amount)
    {
        return CurrentShiftReturn(transactionId, amount);
    }

    /// <summary>
    /// Reuses the pre-auth response when there is no loyalty card and the amount matches; otherwise
    /// authorizes again, with the pre-auth hash if one exists, and suspends the new transaction.
    /// </summary>
    public async Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = null)
    {
        if (amount <= 0)
            throw new ArgumentException(nameof(amount));

        if (string.IsNullOrEmpty(preAuthResult.LoyalityCard) && preAuthResult.Amount == amount)
        {
            return preAuthResult.Response!;
        }

        return await Exec(() =>
        {
            var result =
            string.IsNullOrEmpty(preAuthResult.Hash)
                ? CommandWrapper.Authorization(amount, out _)
                : CommandWrapper.AuthorizationWithHash(amount, preAuthResult.Hash);

            CommandWrapper.SuspendTransaction(amount);
            return CommandWrapper.ToResponse(result);
        });
    }

    /// <summary>
    /// Only moves the synchronous CommandWrapper call onto the thread pool; exceptions surface when
    /// the returned task is awaited.
    /// </summary>
    private static Task<T> Exec<T>(Func<T> func)
    {
        return Task.Run(func);
    }

    public string GetTransactionId(ProcessingJournalRecord processingJournalRecord)
    {
        return processingJournalRecord.RRN + ";" + processingJournalRecord.AuthCode;
    }
}

/*
 * Drives a bank card terminal through a COM server looked up by ProgID, turning purchases,
 * refunds, cancels, cash collection, reports and journal reads into numbered server functions.
 * Every public operation runs on the thread pool inside Execute, which creates a fresh server
 * object and passes it to a lambda. The lambda sets inputs with SParam, runs a function through
 * NFun and reads outputs with GParamString; afterwards Execute clears and releases the object. A
 * nonzero function result becomes a ProcessingException through AssertResult. Transaction ids are
 * semicolon-joined strings built by GetTransactionId and partly read back by SetTransactionId.
 */
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Processing;

public sealed class SberbankProcessingWorker : HardwareBase, IProcessingWorker
{
    private readonly ILogger _logger;
    /// <summary>
    /// Function numbers passed to the server's NFun; for example HoldFunc is the purchase request
    /// and ReturnFunc the refund.
    /// </summary>
    private const int HoldFunc = 4000;
    private const int EncashmentFunc = 6000;
    private const int ReturnFunc = 4002;
    private const int XReportFunc = 6002;
    private const int DetailedReportFunc = 7000;
    private const int CancelTransactionFunc = 4003; //17.11.2014 (Функция 4003).
    
    public SberbankProcessingWorker(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger(GetType());
    }
    
    public event EventHandler<MessageChangedEventArgs>? MessageChanged;
    
    private void OnStateChanged(string message)
    {
        _logger.LogDebug(message);
        MessageChanged?.Invoke(this, new MessageChangedEventArgs(null, message, null));
    }
    
    public async Task Login()
    {
        _logger.LogInformation("Login");
        await Task.CompletedTask;
    }
    

    
    /// <summary>
    /// Each call gets its own server object, so no server state is carried between operations. The
    /// finally block clears and releases it and calls FloatingPointReset.Reset whether the lambda
    /// returns or throws.
    /// </summary>
    private T Execute<T>(Func<dynamic, T> oper)
    {
        var oleObject = CreateOleObject();
        try
        {
            return oper(oleObject);
        }
        finally
        {
            ClearOleObject(oleObject);
            FloatingPointReset.Reset();
        }
    }
    
    public async Task<EncashmentResponse> Encashment()
    {
        // Task.Run keeps the blocking COM calls off the caller's thread; the same pattern is used
        // by every device operation below.
        return await Task.Run(() => Execute(oleObject =>
        {
            _logger.LogInformation("Encashment");
            // Выполнить запрос инкассации (функция 6000).
            NFun(oleObject, EncashmentFunc);
            // Получить чек.
            var check = (string)GetCheck(oleObject);
            return new EncashmentResponse(new[] { check }, Array.Empty<TransactionDescription>());
        }));
    }
    
    public async Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = null)
    {
        if (amount <= 0)
        {
            throw new ArgumentException("amount");
        }
        // Fast path: when the pre-authorization found no loyalty card and was for the same amount,
        // its hold already succeeded and its response is returned without touching the device.
        if (string.IsNullOrEmpty(preAuthResult.LoyalityCard) && preAuthResult.Amount == amount)
        {
            _logger.LogInformation("Using PreAuthResult");
            return preAuthResult.Response;
        }
        return await Task.Run(() => Execute(oleObject =>
        {
            _logger.LogInformation("{0}", amount);
            // A hash is only set when PreAuth stopped on the loyalty first-call code; sending it
            // as InHash lets the new hold continue that exchange.
            if (!string.IsNullOrEmpty(preAuthResult.Hash))
            {
                oleObject.SParam("InHash", preAuthResult.Hash);
            }
            SellInternal(amount, oleObject, out string rrn, out string bankCheck);
            return new TransactionResponse(rrn, new [] {new[] {bankCheck}});
        }));
    }
    
    /// <summary>
    /// Shared by Sell and PreAuth. Amount must be set before the hold, and the RRN and cheque can
    /// only be read after NFun returns without throwing.
    /// </summary>
    private void SellInternal(int amount, dynamic oleObject, out string rrn, out string bankCheck)
    {
        // Передача параметров.
        oleObject.SParam("Amount", amount);
        // Выполняем запрос оплаты (функция 4000).
        NFun(oleObject, HoldFunc, (Action<dynamic, int>)TryRevertSell);
        // Получить RRN
        rrn = GetTransactionId(oleObject);
        // Получить чек от Банка.
        bankCheck = GetCheck(oleObject);
    }

    /// <summary>
    /// Builds the id as "RRN;AuthCode;ClientCard;TermNum;MerchNum", for example
    /// "123456;AB12;****1234;T1;M1". Only the first two fields are read back by SetTransactionId.
    /// </summary>
    private static string GetTransactionId(dynamic oleObject)
    {
        var rrn = oleObject.GParamString("RRN");
        var authCode = oleObject.GParamString("AuthCode");
        var clientCard = oleObject.GParamString("ClientCard");
        var termNum = oleObject.GParamString("TermNum");
        var merchNum = oleObject.GParamString("MerchNum");
        return $"{rrn};{authCode};{clientCard};{termNum};{merchNum}";
    }
    
    private static void SetTransactionId(dynamic oleObject, string transactionId)
    {
        // Parses ids from either GetTransactionId overload. "123456;AB12" sets RRN=123456 and
        // AuthCode=AB12. An empty string splits to one empty part, so neither parameter is set.
        var parts = transactionId.Split(';');
        var rrn = parts.Length > 0 ? parts[0] : string.Empty;
        var authCode = parts.Length > 1 ? parts[1] : string.Empty;
        // Blank fields are skipped, leaving the server's current value for that parameter
        // untouched.
        if (!string.IsNullOrWhiteSpace(rrn))
        {
            oleObject.SParam("RRN", rrn);
        }
        if (!string.IsNullOrWhiteSpace(authCode))
        {
            oleObject.SParam("AuthCode", authCode);
        }
    }

    private void TryRevertSell(dynamic oleObject, int func)
    {
    }
    
    /// <summary>
    /// Passed to NFun as onFail for a refund, so it runs only when the refund call throws, not when
    /// it returns an error code. It reuses the same server object.
    /// </summary>
    private void TryRevertReturn(dynamic oleObject, int func)
    {
        // Нужно выполнить в порядке, указанном в массиве
        int[] revertFunOrder =
        {
            CancelTransactionFunc,                          //Попытка выполнить для отмены операции 4002 "Расход"
        };
    
        // Functions are tried in array order. The first nonzero code or exception is logged and
        // stops the rest, and nothing is rethrown.
        foreach (int i in revertFunOrder)
        {
            try
            {
                //Выполнить команду отмены операции
                var retCodeRevert = (int)oleObject.NFun(i);
                if (retCodeRevert != 0)
                {
                    _logger.LogError("Error while reverting {0}: executing {1} result is {2}", func, i, retCodeRevert);
                    break;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while reverting {0}: executing {1}", func, i);
                break;
            }
        }
    }
    public Task<TransactionResponse> CancelSell(string transactionId, int amount)
    {
        // см. CancelTransaction
        return CancelTransaction(transactionId, amount);
    }
    /// <summary>
    /// No device call is made; the given id comes back unchanged with an empty cheque list.
    /// </summary>
    public Task<TransactionResponse> ConfirmSell(string transactionId, int amount)
    {
        // Подтверждение не требуется.
        return Task.FromResult(new TransactionResponse(transactionId, Array.Empty<string[]>()));
    }
    
    public async Task<TransactionResponse> Return(string transactionId, int amount)
    {
        if (amount <= 0)
        {
            throw new ArgumentException("amount");
        }
        return await Task.Run(() => Execute(oleObject =>
        {
            _logger.LogInformation("{0}", amount);
            // Передача параметров.
            oleObject.SParam("Amount", amount);
            // Выполнить запрос возврата (функция 4002).
            NFun(oleObject, ReturnFunc, (Action<dynamic, int>)TryRevertReturn);
            // Получить код RRN
            var rrn = (string)GetTransactionId(oleObject);
            // Получить чек.
            var check = (string)GetCheck(oleObject);
            return new TransactionResponse(rrn, new[] {new[] {check}});
        }));
    }

    public async Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount)
    {
        if (amount <= 0)
        {
            throw new ArgumentException("amount");
        }
        if (string.IsNullOrWhiteSpace(transactionId))
        {
            throw new ArgumentException("transactionId");
        }
        // Unlike Return, this sends Track2 "QSELECT" plus the RRN and AuthCode taken from
        // transactionId, and it passes no revert callback.
        return await Task.Run(() => Execute(oleObject =>
        {
            _logger.LogInformation("{0}, sum: {1}", transactionId, amount);

            // Передача параметров
            oleObject.SParam("Amount", amount);
            oleObject.SParam("Track2", "QSELECT");
            SetTransactionId(oleObject, transactionId);

            // Выполнить запрос возврата (функция 4002).
            NFun(oleObject, ReturnFunc);

            // Получить код RRN
            transactionId = GetTransactionId(oleObject);

            // Получить чек.
            string check = GetCheck(oleObject);

            return new TransactionResponse(transactionId, new[] {new[] {check}});
        }));
    }
    
    public async Task<string[]> GetReport()
    {
        return await Task.Run(() => Execute(oleObject =>
        {
            NFun(oleObject, XReportFunc);
            string check = GetCheck(oleObject);
            return new[] {check};
        }));
    }
    
    public async Task<string[]> GetDetailedReport()
    {
        return await Task.Run(() => Execute(oleObject =>
        {
            // Выполнить запрос получения детального отчета (функция 7000).
            NFun(oleObject, DetailedReportFunc);
            string check = GetCheck(oleObject);
            return new[] {check};
        }));
    }

    /// <summary>
    /// Capability flags the caller reads. This terminal offers a journal but no emergency sell
    /// cancel, universal cancel or user cancellation.
    /// </summary>
    public bool SupportsJournal => true;

    public bool SupportsSellEmergencyCancel => false;

    public bool SupportsUniversalCancel => false;

    public bool SupportUserCancelation => false;

    /// <summary>
    /// функция 7006 – получить информацию о текущей транзакции журнала.
    /// </summary>
    public Task<IEnumerable<ProcessingJournalRecord>> GetJournal()
    {
        return Task.Run(() => Execute<IEnumerable<ProcessingJournalRecord>>(oleObject =>
        {
            _logger.LogInformation("Reading journal");
            // Record 0 is requested first. The RecordID the server returns is then sent with the
            // next 7006 call.
            var recordId = 0;
            var result = 0;
            var list = new List<ProcessingJournalRecord>();
            while (result == 0)
            {
                oleObject.SParam("RecordID", recordId);
                result = (int) oleObject.NFun(7006);
                // 4311 ends the walk normally with the records gathered so far. Any other nonzero
                // code makes AssertResult throw, and the partial list is lost.
                if (result == 4311)
                {
                    break;
                }
                AssertResult(result);
                // int.Parse throws FormatException if RecordID or TrxType is not a number, which
                // aborts the whole read.
                recordId = int.Parse(oleObject.GParamString("RecordID"));
                var rrn = oleObject.GParamString("RRN");
                var clientCard = oleObject.GParamString("ClientCard");
                var clientExpiryDate = oleObject.GParamString("ClientExpiryDate");
                var cardName = oleObject.GParamString("CardName");
                var amount = oleObject.GParamString("Amount");
                var trxType = oleObject.GParamString("TrxType");
                var termNum = oleObject.GParamString("TermNum");
                var merchNum = oleObject.GParamString("MerchNum");
                var trxDate = oleObject.GParamString("TrxDate");
                var trxTime = oleObject.GParamString("TrxTime");
                var authCode = oleObject.GParamString("AuthCode");
                var amountClear = oleObject.GParamString("AmountClear");
                var merchantTsn = oleObject.GParamString("MerchantTSN");
                var cardType = oleObject.GParamString("CardType");
                list.Add(new ProcessingJournalRecord(recordId.ToString(), rrn, clientCard, clientExpiryDate, cardName, amount, (ProcessingJournalRecordType) int.Parse(trxType), termNum,
                    merchNum, trxDate, trxTime, authCode, amountClear, merchantTsn, cardType));
            }
            return list;
        }));
    }

    /// <summary>
    /// A thrown exception from the server call is logged. onFail then runs with the same object,
    /// its own errors are only logged, and the original exception is rethrown. A returned nonzero
    /// code skips onFail and goes straight to AssertResult.
    /// </summary>
    private void NFun(dynamic oleObject, int func, Action<dynamic, int>? onFail = null)
    {
        int retCode;
        try
        {
            retCode = (int) oleObject.NFun(func);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while executing func: {0}", func);
            if (onFail != null)
            {
                try
                {
                    onFail(oleObject, func);
                }
                catch (Exception er)
                {
                    _logger.LogError(er, "Error while reverting func: {0}", func);
                }
            }
            throw;
        }
        AssertResult(retCode);
    }
    
    private string TryGetCheck(dynamic server)
    {
        try
        {
            return GetCheck(server);
        }
        catch
        {
            return string.Empty;
        }
    }
    
    private string GetCheck(dynamic server)
    {
        // The cheque text is read from the Cheque1251 parameter. A null result becomes an empty
        // string, so callers never receive null.
        return server.GParamString("Cheque1251") ?? string.Empty;
    }
    
    private static void ClearOleObject(dynamic sbrf)
    {
        sbrf.Clear();
        try
        {
            Marshal.ReleaseComObject(sbrf);
        }
        catch
        {
            // ignored
        }
    }
    
    private static dynamic CreateOleObject()
    {
        var progId = "SBRFSRV.Server";
        // A null type means the ProgID is not registered on this machine. That is reported as a
        // ProcessingException with reason Unknown instead of failing later in Activator.
        var type = Type.GetTypeFromProgID(progId);
        if (type is null)
        {
            throw new ProcessingException(Resources.SberbankProcessingWorker_NotInstalled, ProcessingExceptionReason.Unknown);
        }
        dynamic oleObject = Activator.CreateInstance(type);
        // Clears any parameters left on the new instance before the operation sets its own.
        oleObject!.Clear();
        return oleObject;
    }

    private void AssertResult(int result)
    {
        if (result == 0)
        {
            return;
        }
        // SbErrorCodes supplies both the message text and the ProcessingExceptionReason for the
        // code, and the raw code stays on the exception.
        var message = SbErrorCodes.GetErrorMessage(result);
        var reason = SbErrorCodes.GetReason(result);
        throw new ProcessingException(result, message, reason);
    }

    public Task<TransactionResponse> CancelTransaction(string transactionId, int amount)
    {
        if (amount < 0)
        {
            throw new ArgumentNullException(nameof(amount));
        }
        return Task.Run(() => Execute(oleObject =>
        {
            _logger.LogInformation(transactionId);
            // Передача параметров
            SetTransactionId(oleObject, transactionId);
            oleObject.SParam("Track2", "QSELECT");
            oleObject.SParam("Amount", amount);

            // Выполнить запрос отмены операции (функция 4003).
            NFun(oleObject, CancelTransactionFunc);

            // Получить код транзакции.
            transactionId = GetTransactionId(oleObject);

            // Получить чек.
            string check = GetCheck(oleObject);

            return new TransactionResponse(transactionId, new[] {new[] {check}});
        }));
    }

    public async Task<PreAuthResult> PreAuth(int amount)
    {
        return await Task.Run(() => Execute(oleObject =>
        {
            var preAuth = new PreAuthResult
            {
                Amount = amount
            };
            try
            {
                // The hold runs immediately. On success, Response is filled and LoyalityCard stays
                // empty, which lets Sell reuse it.
                SellInternal(amount, oleObject, out string rrn, out string bankCheck);
                preAuth.Response = new TransactionResponse(rrn, new[] {new[] {bankCheck}});
            }
            catch (ProcessingException e) when (SbPilot.CommandWrapper.IsSpasiboFirstCall(e.ErrorCode))
            {
                preAuth.LoyalityCard = oleObject.GParam("LoyaltyIdentifier").ToString();
                preAuth.Hash = oleObject.GParamString("Hash");
            }
            return preAuth;
        }));
    }
    
    public string GetTransactionId(ProcessingJournalRecord processingJournalRecord)
    {
        // Returns only "RRN;AuthCode", which matches the two fields that SetTransactionId reads
        // for cancels and current-shift refunds.
        return processingJournalRecord.RRN + ";" + processingJournalRecord.AuthCode;
    }
}

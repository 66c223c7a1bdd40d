/*
 * Runs card-free payments and refunds through SBP QR cash links by wrapping an RsClient and
 * exposing them as an IProcessingWorker. Login must run first, because it creates the client that
 * Sell, the refund methods and the certificate warning all read. Sell activates the configured QR
 * code, creating it first if activation reports code -44 or -46, then polls its status until it is
 * paid, cancelled or timed out, deactivates it, and builds a slip from the final status. Every
 * cancel and return variant goes through ReturnTransaction, which looks for an existing refund
 * before asking for a new one. Progress is reported through MessageChanged, and journal, report,
 * encashment and pre-authorisation calls make no server requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Sydatra.Hardware.Properties;
using Sydatra.Hardware.SbpRs.Http;
using Microsoft.Extensions.Logging;

namespace Sydatra.Hardware.Processing
{
    public class SbpRsProcessingWorker : HardwareBase, IProcessingWorker
    {
        public bool SupportsJournal => false;

        public bool SupportsSellEmergencyCancel => false;

        public bool SupportsUniversalCancel => false;

        public bool SupportUserCancelation => true;

        public event EventHandler<MessageChangedEventArgs>? MessageChanged;

        private RsClient? _rsClient;

        private string _baseAddress;
        private string _userLogin;
        private string _terminalId;
        private string _merchantId;
        private string _qrc;
        private string _account;
        private ILoggerFactory _loggerFactory;
        private ILogger _logger;
        /// <summary>
        /// Minutes allowed for a customer to pay, clamped to 1..20 by the constructor; it is sent
        /// with the activation request and also sets the local wait window in Sell.
        /// </summary>
        private byte _timeOut = 1;

        /// <summary>
        /// Each read yields a new 32-digit hex Guid, so every request built from it carries its own
        /// source id.
        /// </summary>
        private string generateSourceId => Guid.NewGuid().ToString("N");

        private void OnStateChanged(string? header = null, string? message = null,
            string? footer = null)
        {
            _logger.LogDebug(message);
            // The certificate warning goes into the event's first argument, and building it reads
            // _rsClient, so this must not run before Login.
            MessageChanged?.Invoke(this, new MessageChangedEventArgs(GetCertExpiryWarning(), message, footer));
        }

        public SbpRsProcessingWorker(string baseAddress, string userLogin, string terminalId,
            string merchantId, string account, string qrc, int? timeOut, ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<SbpRsProcessingWorker>();
            _baseAddress = baseAddress;
            _userLogin = userLogin;
            _loggerFactory = loggerFactory;

            _terminalId = terminalId;
            _merchantId = merchantId;
            _account = account;

            _qrc = qrc;
            // Null or values below 1 become 1, values above 20 become 20; for example null gives
            // 1, 0 gives 1, 45 gives 20 and 7 stays 7.
            _timeOut = (byte)(timeOut == null
                ? 1
                : (timeOut < 1 ? 1 : (timeOut > 20 ? 20 : timeOut))).Value;
        }


        /// <summary>
        /// Cancel, CancelTransaction, CurrentShiftReturn and Return all perform the same refund
        /// through ReturnTransaction.
        /// </summary>
        public Task<TransactionResponse> CancelSell(string transactionId, int amount)
        {
            return ReturnTransaction(transactionId, amount);
        }

        public Task<TransactionResponse> CancelTransaction(string transactionId, int amount)
        {
            return ReturnTransaction(transactionId, amount);
        }

        public Task<TransactionResponse> ConfirmSell(string transactionId, int amount)
        {
            // Nothing is sent to the server; the id comes back with an empty slip.
            return Task.FromResult(new TransactionResponse(transactionId, Array.Empty<string[]>()));
        }

        public Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount)
        {
            return ReturnTransaction(transactionId, amount);
        }

        public Task<EncashmentResponse?> Encashment()
        {
            return Task.FromResult<EncashmentResponse?>(null);
        }

        public Task<string[]> GetDetailedReport()
        {
            return Task.FromResult(Array.Empty<string>());
        }

        public Task<IEnumerable<ProcessingJournalRecord>> GetJournal()
        {
            return Task.FromResult(Enumerable.Empty<ProcessingJournalRecord>());
        }

        public Task<string[]> GetReport()
        {
            return Task.FromResult(Array.Empty<string>());
        }

        public string GetTransactionId(ProcessingJournalRecord processingJournalRecord)
        {
            return "";
        }

        public Task Login()
        {
            return Task.Run(() =>
            {
                // Creates the client with a fixed certificate folder; every network operation in
                // this class depends on this having completed.
                _rsClient = new RsClient(_baseAddress, _userLogin, _loggerFactory, "C:\\Sbp\\SbpRs\\Certificates");
            });
        }

        public Task<PreAuthResult> PreAuth(int amount)
        {
            // Only echoes the amount; no funds are held on the server.
            return Task.FromResult(new PreAuthResult()
            {
                Amount = amount
            });
        }

        public Task<TransactionResponse> Return(string transactionId, int amount)
        {
            return ReturnTransaction(transactionId, amount);
        }

        private Task<TransactionResponse> ReturnTransaction(string transactionId, int amount)
        {
            return Task.Run(async () =>
            {
                try
                {
                    // A blank id is rejected before any network call, since the refund is located
                    // by this id.
                    if (string.IsNullOrWhiteSpace(transactionId))
                        throw new ProcessingException(Resources.NotMakeRefund);
                    // Amounts are in hundredths, so 12345 is shown as 123.45.
                    OnStateChanged(null, string.Format(Resources.BeginRefund, amount / 100.0M));

                    var getStatusReq = new RefundStatusRequest(generateSourceId, transactionId, null);
                    var resp = await _rsClient.GetRefundStatusAsync(getStatusReq);
                    // Only code -25 from the status lookup leads to issuing a new refund; any
                    // other code is taken as the state of an earlier refund, returning its slip on
                    // 0 and throwing otherwise.
                    if (resp.Code == "-25")
                    {
                        var request = new QrRefundRequest(generateSourceId, _terminalId, _merchantId, transactionId,
                            amount, "RUB");
                        var response = await _rsClient.QrRefundAsync(request);
                        // Refund codes 1 and 0 are both accepted; 1 triggers a second status
                        // lookup that must report 0, while 0 builds the slip straight from the
                        // refund response.
                        if (response.Code == "1" || response.Code == "0")
                        {
                            // The repeated status request is sent with a new source id rather than
                            // the one used by the first lookup.
                            getStatusReq.SourceId = generateSourceId;
                            if (response.Code == "1")
                            {
                                resp = await _rsClient.GetRefundStatusAsync(getStatusReq);
                                if (resp.Code != "0")
                                    throw new ProcessingException(resp.Message);
                                return new TransactionResponse(resp.RefundId, BuildSlipReturn(resp.RefundId,
                                    resp.TrxId, resp.PaymentData));
                            }

                            return new TransactionResponse(response.SourceId,
                                BuildSlipReturn(response.SourceId, response.TrxId, response.PaymentData));
                        }

                        throw new ProcessingException(response.Message);
                    }

                    if (resp.Code != "0")
                        throw new ProcessingException(resp.Message);
                    return new TransactionResponse(resp.RefundId, BuildSlipReturn(resp.RefundId, resp.TrxId,
                        resp.PaymentData));
                }
                catch (ProcessingException)
                {
                    // Errors already shaped for the caller pass through unchanged; anything else
                    // is wrapped with the refund error text below, so callers only see
                    // ProcessingException.
                    throw;
                }
                catch (Exception e)
                {
                    throw new ProcessingException(Resources.ErrorReturn, e);
                }
            });
        }


        public Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult,
            CancellationToken? token = default)
        {
            return Task.Run(async () =>
            {
                try
                {
                    OnStateChanged(null, string.Format(Resources.ActivateCashLinkFromMin, _timeOut));
                    var activateReq = new ActivateCashQrRequest(generateSourceId, _terminalId, _merchantId, _account,
                        _qrc, amount, $"MID:{_merchantId} DATE:{DateTime.Now:dd.MM.yyyy} OPER:PAY", _timeOut, "RUB");

                    var activateResp = await _rsClient.ActivateCashQrAsync(activateReq, token);
                    // Codes -44 and -46 lead to creating the QR code and activating once more; any
                    // other non-zero code, including from the second activation, fails below.
                    if (activateResp.Code == "-44" || activateResp.Code == "-46")
                    {
                        OnStateChanged(null, Resources.CashLinkNotCreated);
                        var createReq = new QrcRequest(generateSourceId, _terminalId, _merchantId, _account, _qrc, null);
                        var createResp = await _rsClient.CreateCashQrAsync(createReq);
                        if (createResp.Code != "0")
                            throw new ProcessingException(createResp.Message);
                        OnStateChanged(null, string.Format(Resources.ActivateCashLinkAfterCreate, _timeOut));
                        // A fresh source id is needed for the second activation, and status
                        // polling later uses activateReq.SourceId, so it follows this activation.
                        activateReq.SourceId = generateSourceId;
                        activateResp = await _rsClient.ActivateCashQrAsync(activateReq, token);
                    }

                    if (activateResp.Code != "0")
                        throw new ProcessingException(activateResp.Message);

                    OnStateChanged(null, Resources.WaitResponseAfterActivateCashLink);

                    // The wait window is the timeout in minutes plus five seconds, so a timeout of
                    // 3 gives 3:05.
                    var timespanWait = new TimeSpan(0, _timeOut, 5);
                    var datetimeWait = DateTime.Now;
                    var timeSpanDelay = new TimeSpan(0, 0, 5);

                    var getReq = new GetCashQrStatusRequest(activateReq.SourceId, _terminalId, _merchantId);
                    GetCashQrStatusResponse getResp = null;
                    try
                    {
                        // Without a token the delay gets one that is never cancelled; cancelling
                        // the given token here throws, which is wrapped as a payment error after
                        // deactivation.
                        await Task.Delay(timeSpanDelay, token.HasValue ? token.GetValueOrDefault() : (new CancellationTokenSource()).Token);
                        // Shows the window minus the initial delay, e.g. 03:05 minus 00:05
                        // displays 03:00.
                        OnStateChanged(null, string.Format(Resources.WaitPayment, timespanWait.Add(-timeSpanDelay).ToString(@"mm\:ss")));
                        // Each pass sleeps one second, reports the remaining time and polls; it
                        // stops on cancellation, Paid, PartialPaid, or once elapsed time since
                        // before the initial delay exceeds the window.
                        do
                        {
                            await Task.Delay(new TimeSpan(0, 0, 1));
                            // getResp is still null on the first pass, so the first message is
                            // always the status-waiting one.
                            if (getResp?.Data?.Status == QrcCashStatus.Activate)
                            {
                                // Remaining time counts from before the five-second delay; with a
                                // 3:05 window, 65 seconds in it shows 02:00.
                                OnStateChanged(null, string.Format(Resources.WaitPayment, timespanWait.Add(-(DateTime.Now - datetimeWait)).ToString(@"mm\:ss")));
                            }
                            else
                            {
                                OnStateChanged(null, string.Format(Resources.WaitStatusPayment, timespanWait.Add(-(DateTime.Now - datetimeWait)).ToString(@"mm\:ss")));
                            }

                            getResp = await _rsClient.GetCashQrStatusAsync(getReq);
                        } while (!token.GetValueOrDefault().IsCancellationRequested &&
                                 getResp?.Data?.Status != QrcCashStatus.Paid &&
                                 getResp?.Data?.Status != QrcCashStatus.PartialPaid &&
                                 DateTime.Now - datetimeWait <= new TimeSpan(0, _timeOut, 5));
                    }
                    finally
                    {
                        // Also when the wait is cancelled or a poll fails: the QR code must not stay payable.
                        var deactivateReq = new DeActivateCashQrRequest(generateSourceId, _terminalId, _merchantId, _account, _qrc);
                        await _rsClient.DeActivateCashQrAsync(deactivateReq);
                    }
                    // Outcome is decided by a fresh status read after deactivation: a non-zero
                    // code fails, NotActivate means no payment arrived, PartialPaid fails with the
                    // server message, and any other status produces a slip.
                    getResp = await _rsClient.GetCashQrStatusAsync(getReq);
                    if (getResp.Code != "0")
                        throw new ProcessingException(getResp.Message);
                    if (getResp?.Data?.Status == QrcCashStatus.NotActivate)
                        throw new ProcessingException(Resources.NoPaymentInformation);
                    if (getResp?.Data?.Status == QrcCashStatus.PartialPaid)
                        throw new ProcessingException(getResp.Message);
                    var payData = getResp.PaymentData;
                    // The transaction id handed back is the activation source id, not the id from
                    // the status response, which is only printed on the slip.
                    return new TransactionResponse(activateReq.SourceId,
                        BuildSlip(TypePay.pay, getResp.SourceId, payData.SettelmentDate, payData.DocumentId, payData.SenderBank, payData.SenderName,
                            amount, activateReq.Currency, getResp.Data.TrxId, getResp.Data.Status.ToString()));
                }
                catch (ProcessingException)
                {
                    // Same wrapping rule as in ReturnTransaction, with the payment error text for
                    // unexpected exceptions.
                    throw;
                }
                catch (Exception e)
                {
                    throw new ProcessingException(Resources.ErrorPayment, e);
                }
            });
        }

        /// <summary>
        /// Returns a warning when the certificate expires in fewer than 20 whole days, including
        /// already expired ones; 19 days 23 hours gives a warning, 20 days 1 hour does not. The %n%
        /// markers become CRLF line breaks.
        /// </summary>
        private string? GetCertExpiryWarning()
        {
            if (_rsClient.ExpiredCert != null)
            {
                var diff = _rsClient.ExpiredCert.Value.Subtract(DateTime.Now);
                if (diff.Days < 20)
                    return string.Format(Resources.CertExpireMessage, _rsClient.ExpiredCert)
                        .Replace("%n%", "\r\n");
            }
            return null;

        }

        private string[][] BuildSlipReturn(string sourceId, string trxId, RefundPaymentData data)
        {
            // The refund amount is converted with Convert.ToInt32 and treated as hundredths by
            // BuildSlip; refund slips carry no currency or status line.
            return BuildSlip(TypePay.refund, sourceId, data.SettlementDate, data.DocumentId, data.RecepientBank,
                data.RecepientName, Convert.ToInt32(data.Amount), null, trxId, null);
        }


        /// <summary>
        /// Builds a single slip group of text lines from resource templates; the pay/refund kind
        /// only selects the wording.
        /// </summary>
        private string[][] BuildSlip(TypePay typePay, string sourceId,string date, string doc, string bank, string name, int amount, string? currency, string trxId,
            string? status)
        {
            var groups = new List<List<string>>();
            var lines = new List<string>()
            {
                string.Format(Resources.SlipDate, typePay == TypePay.pay ? Resources.SlipPayments : Resources.SlipReturns, date),
                string.Format(Resources.SlipCheck, doc),
                string.Format(Resources.SlipBank, bank),
                string.Format(Resources.SlipPayer, name.Replace('|', ' ')),
                string.Format(Resources.SlipMerchant, _merchantId),
                string.Format(Resources.SlipLinePay,typePay == TypePay.pay ? Resources.SlipPayment : Resources.SlipReturn),
                currency != null? string.Format(Resources.SlipCurrency, currency) : currency,
                string.Format(Resources.SlipSumm, amount / 100.0M),
                "СБП",
                "SOURCEID: " + sourceId,
                "TRXID: " + trxId,
                status != null? "Status: " + status : null,              
            };
            // Currency and status lines are null when not supplied and are dropped here, so a
            // refund slip has two fewer lines than a payment slip.
            groups.Add(lines.Where(x => x != null).ToList());


            // The outer array always holds exactly one inner array of slip lines.
            return groups.Select(s => s.ToArray()).ToArray();
        }


        /// <summary>
        /// Chooses payment or refund wording in BuildSlip.
        /// </summary>
        private enum TypePay
        {
            pay,
            refund
        }
    }
}

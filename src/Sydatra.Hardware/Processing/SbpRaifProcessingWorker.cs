/*
 * Takes payments and refunds through SbpRaifClient for a payment terminal, and reports progress to
 * the caller through the MessageChanged event. Login must run first, because it creates the client
 * that Sell and every refund path use. Sell makes sure the QR code is registered, creates an
 * order, polls it until it leaves the Created state or the time limit passes, then sends a delete
 * and reads the final state. Sell returns a transaction id of the form "orderId:". The refund
 * methods parse that id, create or reuse a refund id, and poll the refund status. Both kinds of
 * operation build a slip through BuildSlip.
 */
using Sydatra.Hardware.Processing;
using Sydatra.Hardware.Properties;
using Sydatra.Hardware.SbpRaif;
using Sydatra.Hardware.SbpRaif.Data;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Processing
{
    /// <summary>
    /// Only sale and refund do real work here; journal, reports and encashment return empty or null
    /// results.
    /// </summary>
    public class SbpRaifProcessingWorker : HardwareBase, IProcessingWorker
    {
        private string _baseAddress;
        private string _userLogin;
        private string _terminalId;
        private string _merchantId;
        private string _qrc;
        private string _account;
        private string _name;
        private ILoggerFactory _loggerFactory;
        private ILogger _logger;
        /// <summary>
        /// Stays null until Login runs, so Sell and ReturnTransaction fail before that.
        /// </summary>
        private SbpRaifClient _client;

        /// <summary>
        /// The capability flags are constants: there is no journal, no emergency or universal
        /// cancel, but the user may cancel a sale through the token passed to Sell.
        /// </summary>
        public bool SupportsJournal => false;
        public bool SupportsSellEmergencyCancel => false;
        public bool SupportsUniversalCancel => false;
        public bool SupportUserCancelation => true;

        public event EventHandler<MessageChangedEventArgs>? MessageChanged;
        /// <summary>
        /// Logs the message at debug level and passes header, message and footer to any
        /// subscribers.
        /// </summary>
        private void OnStateChanged(string? header = null, string? message = null, string? footer = null)
        {
            _logger.LogDebug(message);
            MessageChanged?.Invoke(this, new MessageChangedEventArgs(header, message, footer));
        }

        #region Constructor

        /// <summary>
        /// Тайм аут в минутах
        /// </summary>
        private byte _timeOut = 1;

        /// <param name="timeOut">Тайм аут в минутах (1-20)</param>
        public SbpRaifProcessingWorker(string baseAddress, string userLogin, string terminalId, string name, string merchantId, string account, string qrc, int? timeOut, ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<SbpRaifProcessingWorker>();

            _baseAddress = baseAddress;
            _userLogin = userLogin;
            _loggerFactory = loggerFactory;
            _terminalId = terminalId;
            _merchantId = merchantId;
            _account = account;
            _qrc = qrc;

            _name = name;
            // Clamps the wait to 1–20 minutes: null or 0 gives 1, 25 gives 20, 7 stays 7.
            _timeOut = (byte)(timeOut is not null ? timeOut < 1 ? 1 : timeOut > 20 ? 20 : timeOut : 1);
        }

        #endregion Constructor

        /// <summary>
        /// Runs on the thread pool only to return a Task; it makes no network call, it just creates
        /// the client with the stored address and login.
        /// </summary>
        public Task Login()
        {
            return Task.Run(() =>
            {
                // Calling Login again replaces the client.
                _client = new SbpRaifClient(_baseAddress, _userLogin, _loggerFactory);
                return;
            });
        }
        public Task<EncashmentResponse> Encashment()
        {
            return Task.FromResult<EncashmentResponse>(null);
        }
        public Task<string[]> GetDetailedReport()
        {
            return Task.FromResult(new string[] { });
        }
        public Task<IEnumerable<ProcessingJournalRecord>> GetJournal()
        {
            return Task.FromResult(Enumerable.Empty<ProcessingJournalRecord>());
        }
        public Task<string[]> GetReport()
        {
            return Task.FromResult(new string[] { });
        }

        /// <summary>
        /// Always empty, because GetJournal never returns records.
        /// </summary>
        public string GetTransactionId(ProcessingJournalRecord processingJournalRecord)
        {
            return "";
        }

        /// <summary>
        /// No pre-authorization takes place; the amount is just echoed back for the later Sell
        /// call.
        /// </summary>
        public Task<PreAuthResult> PreAuth(int amount)
        {
            return Task.FromResult(new PreAuthResult { Amount = amount });
        }

        /// <summary>
        /// The amount is in minor units; 12345 becomes 123.45 in the order request. Control returns
        /// only after payment, timeout, cancellation or an error.
        /// </summary>
        public Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = null)
        {
            return Task.Run(async () =>
            {
                try
                {
                    OnStateChanged(null, $"{string.Format(Resources.ActivateCashLinkFromMin, _timeOut)}", null);
                    // Checks that the static QR id configured in the constructor is known to the
                    // service before placing an order on it.
                    var statusQrResponce = await _client.GetQrStatusAsync(_qrc);

                    // A 400 status is treated as "QR not registered yet": a draft is created with
                    // the account and name, and it must answer 200.
                    if (statusQrResponce.RespCode == 400)
                    {
                        var qrDraftsRequest = new QrDraftsRequest
                        {
                            Account = _account,
                            QrDescription = _name
                        };

                        statusQrResponce = await _client.QrDraftsAsync(_qrc, qrDraftsRequest);
                        if (statusQrResponce.RespCode != 200)
                        {
                            throw GetExceptionByResp(statusQrResponce);
                        }
                    }
                    else if (statusQrResponce.RespCode != 200)
                    {
                        throw GetExceptionByResp(statusQrResponce);
                    }

                    // The payment details carry the merchant id and today's date; the expiry comes
                    // from the client and is based on the same minute timeout.
                    var createOrderRequest = new CreateOrderRequest
                    {
                        ExpirationDate = _client.GetExpirationDate(_timeOut),
                        Amount = ((decimal)amount / 100.00m),
                        Qr = new QrData { Id = _qrc, PaymentDetails = $"MID:{_merchantId} DATE:{DateTime.Now.ToString("dd.MM.yyyy")} OPER:PAY" }
                    };

                    // Any non-200 reply becomes a plain Exception here, which the outer catch
                    // wraps as ErrorPayment.
                    var order = await _client.CreateOrderAsync(createOrderRequest);

                    if (order.RespCode != 200)
                    {
                        throw GetExceptionByResp(order);
                    }

                    OnStateChanged(null, $"{Resources.WaitResponseAfterActivateCashLink}", null);

                    // The countdown starts only after the order exists, so the QR check and order
                    // creation do not eat into the customer's time.
                    var time = new TimeSpan(0, _timeOut, 0);
                    var startTime = DateTime.Now;

                    var cancellationToken = token ?? CancellationToken.None;
                    OnStateChanged(null, $"{string.Format(Resources.WaitPayment, time.ToString(@"mm\:ss"))}", null);

                    // Seeded with an empty status so the variable is never null before the first
                    // poll.
                    var orderStatusResponce = new StatusOrderResponce() { OrderStatus = new OrderStatus() };
                    while (true)
                    {
                        await Task.Delay(new TimeSpan(0, 0, 2));
                        // The remaining time shown is the timeout minus the elapsed time: with 1
                        // minute and 20 s elapsed it shows 00:40.
                        OnStateChanged(null, $"{string.Format(Resources.WaitStatusPayment, time.Add(-(DateTime.Now - startTime)).ToString(@"mm\:ss"))}", null);
                        orderStatusResponce = await _client.GetOrderStatusAsync(order.Id);

                        // Polls every 2 s and keeps going only while nothing stops it. The loop
                        // ends on cancellation, on a null reply, on any state other than Created,
                        // or once the elapsed time exceeds the timeout plus 5 s of grace.
                        if (!cancellationToken.IsCancellationRequested &&
                            orderStatusResponce is not null &&
                            orderStatusResponce.OrderStatus?.State == OrderState.Created &&
                            DateTime.Now - startTime <= new TimeSpan(0, _timeOut, 5))
                        {
                            continue;
                        }

                        break;
                    }

                    // The delete is sent on every exit path, paid or not. The status is then read
                    // again, so the decision below uses the state after deletion.
                    await _client.DeleteOrderAsync(order.Id);

                    orderStatusResponce = await _client.GetOrderStatusAsync(order.Id);

                    // An order still in Created after the delete means no payment arrived;
                    // Canceled and Expired get their own messages.
                    if (orderStatusResponce.OrderStatus.State == OrderState.Created)
                    {
                        throw new ProcessingException(Resources.NoPaymentInformation);
                    }

                    if (orderStatusResponce.OrderStatus.State == OrderState.Canceled)
                    {
                        throw new ProcessingException(Resources.PaymentWasCanceled);
                    }

                    if (orderStatusResponce.OrderStatus.State == OrderState.Expired)
                    {
                        throw new ProcessingException(Resources.PaymentWasExpired);
                    }

                    // Any other state counts as paid. The slip uses the order id, date and amount
                    // as the service reports them.
                    var slip = BuildSlip(TypePay.pay, null, orderStatusResponce.Id, orderStatusResponce.OrderStatus.Date.ToString(), orderStatusResponce.Amount, null);

                    // The trailing colon leaves the refund part empty, so a later refund on this
                    // id generates a new refund id.
                    return new TransactionResponse($"{orderStatusResponce.Id}:", slip);

                }
                catch (ProcessingException)
                {
                    // ProcessingException passes through unchanged, so its resource message
                    // reaches the caller. Any other exception is wrapped with the generic payment
                    // error.
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingException(Resources.ErrorPayment, ex);
                }
            });
        }

        /// <summary>
        /// Chooses between the payment and return wording on the slip.
        /// </summary>
        private enum TypePay
        {
            pay = 0,
            refund = 1
        }

        /// <summary>
        /// Shared body of every cancel and return entry point. The transaction id is
        /// "sellId:refundId", and the refund part may be empty.
        /// </summary>
        private Task<TransactionResponse> ReturnTransaction(string transactionId, int amount)
        {
            return Task.Run(async () =>
            {
                try
                {
                    // An empty id gives a ProcessingException, which the catch below rethrows
                    // unchanged.
                    if (String.IsNullOrWhiteSpace(transactionId))
                    {
                        throw new ProcessingException(Resources.NotMakeRefund);
                    }

                    OnStateChanged(null, $"{string.Format(Resources.BeginRefund, (decimal)amount / 100.00m)}", null);
                    // For "123:" this gives sell id "123" and no refund id; for "123:abc" it gives
                    // refund id "abc".
                    var sellId = GetSellTransactionId(transactionId);
                    var refundId = GetRefundTransactionId(transactionId);

                    // Reusing a refund id already in the transaction id makes a repeated call
                    // check that refund rather than start a second one.
                    if (refundId is null)
                    {
                        refundId = _client.GenerateId();
                    }

                    var refundStatus = await _client.GetRefundOrderStatusAsync(sellId, refundId);

                    // A 404 means no refund with this id exists yet, so one is created for the
                    // full given amount.
                    if (refundStatus.RespCode == 404)
                    {
                        var refundOrderRequest = new RefundOrderRequest
                        {
                            Amount = (decimal)amount / 100.00m
                        };

                        refundOrderRequest.PaymentDetails = $"MID:{_merchantId} DATE:{DateTime.Now.ToString("dd.MM.yyyy")} OPER:REFUND";

                        refundStatus = await _client.RefundOrderAsync(sellId, refundId, refundOrderRequest);
                        // A non-empty Code in the create reply is taken as a failure, and the
                        // service's message becomes the exception text.
                        if (!String.IsNullOrWhiteSpace(refundStatus.Code))
                        {
                            throw new ProcessingException(refundStatus.Message);
                        }

                        // The status is read again after creation, because the create reply is not
                        // used to decide approval.
                        refundStatus = await _client.GetRefundOrderStatusAsync(sellId, refundId);

                        return await GetRefundTransactionResponse(refundStatus, sellId, refundId);
                    }
                    else if (refundStatus.RespCode != 200)
                    {
                        // Any other non-200 reply is reported with the service's message and not
                        // wrapped as ErrorReturn.
                        throw new ProcessingException(refundStatus.Message);
                    }
                    return await GetRefundTransactionResponse(refundStatus, sellId, refundId);
                }
                catch (ProcessingException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new ProcessingException(Resources.ErrorReturn, ex);
                }
            });
        }

        /// <summary>
        /// Maps a refund status to a result. Approved returns a slip, Declined throws with the
        /// decline reason, and other states are polled every second for up to 30 s.
        /// </summary>
        private async Task<TransactionResponse> GetRefundTransactionResponse(RefundOrderResponce refundOrderResponce, string sellId, string refundId)
        {
            if (refundOrderResponce.RefundStatus is null)
            {
                throw new ProcessingException(refundOrderResponce.Message);
            }

            // Approved and Declined end the method here; any other status falls through to the
            // polling loop.
            switch (refundOrderResponce.RefundStatus.ProgressStatus)
            {
                case RefundProgressStatus.Approved:
                    return new TransactionResponse($"{sellId}:{refundId}", BuildRefundSlip(refundId, sellId, refundOrderResponce.RefundStatus.Date, refundOrderResponce.Amount, null));
                case RefundProgressStatus.Declined:
                    throw new ProcessingException($"{Resources.RefundWasDeclined} {refundOrderResponce.RefundStatus.DeclinedReason}");
            }

            OnStateChanged(null, $"{Resources.WaitRefundState}", null);

            var timer = new TimeSpan(0, 0, 30);
            var startTime = DateTime.Now;

            while (true)
            {
                await Task.Delay(new TimeSpan(0, 0, 1));

                refundOrderResponce = await _client.GetRefundOrderStatusAsync(sellId, refundId);

                if (refundOrderResponce.RefundStatus is null)
                {
                    throw new ProcessingException(refundOrderResponce.Message);
                }

                // The loop continues only while the refund is OnProcess and less than 30 s have
                // passed; a null RefundStatus throws at once.
                if (refundOrderResponce.RefundStatus.ProgressStatus == RefundProgressStatus.OnProcess && DateTime.Now - startTime <= timer)
                {
                    continue;
                }

                break;
            }

            // A refund still OnProcess after 30 s is returned as a success with a slip and not as
            // an error.
            if (refundOrderResponce.RefundStatus is not null && refundOrderResponce.RefundStatus.ProgressStatus == RefundProgressStatus.OnProcess)
            {
                return new TransactionResponse($"{sellId}:{refundId}", BuildRefundSlip(refundId, sellId, refundOrderResponce.RefundStatus.Date, refundOrderResponce.Amount, null));
            }

            // Any state other than OnProcess goes back through the switch. A state that is neither
            // Approved nor Declined starts a fresh 30-second wait.
            return await GetRefundTransactionResponse(refundOrderResponce, sellId, refundId);
        }

        /// <summary>
        /// Returns the part before the first colon, or null when that part is empty or whitespace.
        /// </summary>
        private string GetSellTransactionId(string transactionId)
        {
            string result = null;
            string sellId = transactionId.Split(':').Take(1).FirstOrDefault();
            if (!String.IsNullOrWhiteSpace(sellId))
            {
                result = sellId;
            }
            return result;
        }

        /// <summary>
        /// Returns the part after the first colon up to the next colon, or null when it is missing
        /// or blank, as in "123:".
        /// </summary>
        private string GetRefundTransactionId(string transactionId)
        {
            string result = null;
            string refundId = transactionId.Split(':').Skip(1).FirstOrDefault();
            if (!String.IsNullOrWhiteSpace(refundId))
            {
                result = refundId;
            }
            return result;
        }

        /// <summary>
        /// Builds a plain Exception, so inside Sell it ends up wrapped by the generic ErrorPayment
        /// handler.
        /// </summary>
        private Exception GetExceptionByResp(BaseResponce resp)
        {
            return new Exception($"errorCode {resp.RespCode}, {resp.Message}");
        }

        /// <summary>
        /// Cancel, return, cancel-transaction and current-shift return all go through the same
        /// refund flow.
        /// </summary>
        public Task<TransactionResponse> CancelSell(string transactionId, int amount)
        {
            return ReturnTransaction(transactionId, amount);
        }

        /// <summary>
        /// No confirmation step exists for this processing; the id comes back with an empty slip.
        /// </summary>
        public Task<TransactionResponse> ConfirmSell(string transactionId, int amount)
        {
            return Task.FromResult(new TransactionResponse(transactionId, Array.Empty<string[]>()));
        }

        public Task<TransactionResponse> Return(string transactionId, int amount)
        {
            return ReturnTransaction(transactionId, amount);
        }

        public Task<TransactionResponse> CancelTransaction(string transactionId, int amount)
        {
            return ReturnTransaction(transactionId, amount);
        }

        public Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount)
        {
            return ReturnTransaction(transactionId, amount);
        }

        /// <summary>
        /// Puts the refund id first to match the refund parameter order of BuildSlip.
        /// </summary>
        private string[][] BuildRefundSlip(string refundId, string orderId, string date, decimal amount, string? status)
        {
            return BuildSlip(TypePay.refund, refundId, orderId, date, amount, status);
        }

        /// <summary>
        /// Builds a single slip section as an array of text lines. The payment or return wording
        /// comes from the resources, and the amount is formatted by SlipSumm.
        /// </summary>
        private string[][] BuildSlip(TypePay typePay, string? refundId, string OrderId, string date, decimal amount, string? status)
        {
            var lines = new List<List<string>>();

            var list = new List<string>
            {
                $"{String.Format(Resources.SlipDate, (typePay == TypePay.pay ? Resources.SlipPayments : Resources.SlipReturns), date)}",
                $"{String.Format(Resources.SlipMerchant, _merchantId)}",
                $"{String.Format(Resources.SlipLinePay, (typePay == TypePay.pay ? Resources.SlipPayment : Resources.SlipReturn))}",
                $"{String.Format(Resources.SlipSumm, amount)}",
                $"СБП",
                $"OrderID: {OrderId}",
                (typePay == TypePay.refund && refundId is not null) ? $"RefundID: {refundId}" : null,
                (status is not null) ? $"Status: {status}" : null
            };

            // Drops the RefundID and Status lines when they do not apply, so the slip has six to
            // eight lines.
            lines.Add(list.Where(x => x != null).ToList());

            // Produces a jagged array with exactly one inner array.
            return lines.Select(s => s.ToArray()).ToArray();
        }
    }
}

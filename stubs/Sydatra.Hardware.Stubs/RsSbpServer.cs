/*
 * Stand-in for the RS bank's SBP service (cash QR codes): the services ActivateCashQr, CreateCashQr,
 * GetCashQrStatus, DeActivateCashQr, RefundPayment and RefundStatus, as POSTs of JSON. It keeps the
 * registered cash QR codes, their activations (an activation expires after cashQrcExpire minutes),
 * payments and refunds in memory, checks the login header and, when given the refund key, the
 * refund signature. Pay(qrcId) is the payer: it pays the QR code's current activation.
 */
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Sydatra.Hardware.Stubs
{
    public class RsSbpServer : SbpHttpServer
    {
        private readonly string _login;
        private readonly RSA? _refundKey;
        private readonly HashSet<string> _qrcs = new HashSet<string>();
        private readonly List<Activation> _activations = new List<Activation>();
        private readonly List<Refund> _refunds = new List<Refund>();
        private int _documents;

        /// <param name="login">The trader's login the client must send.</param>
        /// <param name="refundKey">The key whose public part checks refund signatures; null: a signature need only be present.</param>
        public RsSbpServer(string login, RSA? refundKey = null)
        {
            _login = login;
            _refundKey = refundKey;
        }

        /// <summary>The payer pays the QR code's active activation (in part, when amount is less). False when none is active.</summary>
        public bool Pay(string qrcId, int? amount = null)
        {
            lock (Sync)
            {
                var activation = _activations.LastOrDefault(a => a.QrcId == qrcId && State(a) == "Activate");
                if (activation == null)
                    return false;
                activation.Paid = amount ?? activation.Amount;
                activation.Status = activation.Paid < activation.Amount ? "PartialPaid" : "Paid";
                activation.PaymentData = new JObject
                {
                    ["documentId"] = $"D{++_documents:D10}",
                    ["senderBank"] = "Банк плательщика",
                    ["senderBankBic"] = "044525000",
                    ["senderName"] = "Иванов|Иван|Иванович",
                    ["senderAccount"] = "40817810000000000001",
                    ["paymentPurpose"] = activation.Purpose,
                    ["amount"] = activation.Paid,
                    ["settlementDate"] = Now()
                };
                return true;
            }
        }

        protected override (int Status, object? Body) Handle(string method, string[] path, NameValueCollection headers, JObject body)
        {
            if (headers["login"] != _login)
                return (401, null);
            var sourceId = (string?)body["sourceId"];
            switch (path.Last())
            {
                case "CreateCashQr":
                    var qrcId = (string?)body["qrcId"] ?? Guid.NewGuid().ToString("N").ToUpperInvariant();
                    _qrcs.Add(qrcId);
                    return Answer(sourceId, qrcId, "0", new JObject { ["data"] = new JObject { ["qrcId"] = qrcId, ["status"] = "NotActivate" } });
                case "ActivateCashQr":
                    return ActivateCashQr(body, sourceId);
                case "GetCashQrStatus":
                    var activation = _activations.FirstOrDefault(a => a.SourceId == (string?)body["activationSourceId"]);
                    if (activation == null)
                        return Answer(sourceId, null, "-20", null, "Операция не найдена");
                    return Answer(activation.SourceId, activation.TrxId, "0", new JObject
                    {
                        ["data"] = new JObject { ["qrcId"] = activation.QrcId, ["status"] = State(activation), ["trxId"] = activation.TrxId },
                        ["paymentData"] = activation.PaymentData
                    });
                case "DeActivateCashQr":
                    foreach (var active in _activations.Where(a => a.QrcId == (string?)body["qrcId"] && State(a) == "Activate"))
                        active.Status = "NotActivate";
                    return Answer(sourceId, (string?)body["qrcId"], "0");
                case "RefundPayment":
                    return RefundPayment(body, sourceId);
                case "RefundStatus":
                    var refund = _refunds.LastOrDefault(r => r.Activation.SourceId == (string?)body["activationSourceId"] &&
                        ((string?)body["refundSourceId"] == null || r.SourceId == (string?)body["refundSourceId"]));
                    if (refund == null)
                        return Answer(sourceId, null, "-25", null, "Возврат не найден");
                    return Answer(sourceId, refund.TrxId, "0",
                        new JObject { ["refundId"] = refund.SourceId, ["trxId"] = refund.TrxId, ["paymentData"] = refund.PaymentData });
                default:
                    return (404, null);
            }
        }

        private (int, object?) ActivateCashQr(JObject body, string? sourceId)
        {
            var qrcId = (string)body["qrcId"]!;
            if (!_qrcs.Contains(qrcId))
                return Answer(sourceId, null, "-44", null, "Кассовый QR-код не зарегистрирован");
            if (_activations.Any(a => a.SourceId == sourceId))
                return Answer(sourceId, null, "-10", null, "Повторный sourceId");
            foreach (var active in _activations.Where(a => a.QrcId == qrcId && State(a) == "Activate"))
                active.Status = "NotActivate";
            var activation = new Activation
            {
                SourceId = sourceId!,
                QrcId = qrcId,
                Amount = int.Parse((string)body["amount"]!),
                Purpose = (string?)body["paymentPurpose"],
                Expires = DateTime.Now.AddMinutes(int.Parse((string?)body["cashQrcExpire"] ?? "1")),
                TrxId = Guid.NewGuid().ToString("N"),
                Status = "Activate"
            };
            _activations.Add(activation);
            return Answer(sourceId, activation.TrxId, "0", new JObject { ["paramsId"] = activation.TrxId });
        }

        private (int, object?) RefundPayment(JObject body, string? sourceId)
        {
            var activation = _activations.FirstOrDefault(a => a.SourceId == (string?)body["activationSourceId"]);
            if (activation == null || activation.Paid == 0)
                return Answer(sourceId, null, "-30", null, "Оплата не найдена");
            var sign = (string?)body["msgSign"];
            var signed = string.Join("|", sourceId, (string?)body["activationSourceId"], (int)body["amount"]!,
                (string?)body["currency"], (string?)body["terminalId"], (string?)body["merchantId"]);
            if (string.IsNullOrEmpty(sign) || (_refundKey != null && !_refundKey.VerifyData(Encoding.UTF8.GetBytes(signed),
                    Convert.FromBase64String(sign), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)))
                return Answer(sourceId, null, "-9", null, "Неверная подпись запроса");
            var amount = (int)body["amount"]!;
            if (amount <= 0 || amount > activation.Paid - _refunds.Where(r => r.Activation == activation).Sum(r => r.Amount))
                return Answer(sourceId, null, "-31", null, "Сумма возврата превышает остаток");
            var refund = new Refund
            {
                SourceId = sourceId!,
                Activation = activation,
                Amount = amount,
                TrxId = Guid.NewGuid().ToString("N"),
                PaymentData = new JObject
                {
                    ["documentId"] = $"D{++_documents:D10}",
                    ["recipientBank"] = activation.PaymentData!["senderBank"],
                    ["recipientName"] = activation.PaymentData["senderName"],
                    ["amount"] = amount,
                    ["settlementDate"] = Now()
                }
            };
            _refunds.Add(refund);
            return Answer(sourceId, refund.TrxId, "0", new JObject { ["trxId"] = refund.TrxId, ["PaymentData"] = refund.PaymentData });
        }

        private static string State(Activation activation)
        {
            if (activation.Status == "Activate" && DateTime.Now > activation.Expires)
                activation.Status = "NotActivate";
            return activation.Status;
        }

        private static (int, object?) Answer(string? sourceId, string? operationId, string code, JObject? fields = null,
            string message = "Успешно")
        {
            var answer = new JObject { ["sourceId"] = sourceId, ["operationId"] = operationId, ["code"] = code, ["message"] = message };
            if (fields != null)
                answer.Merge(fields);
            return (200, answer);
        }

        private class Activation
        {
            public string SourceId = "", QrcId = "", TrxId = "", Status = "";
            public string? Purpose;
            public int Amount, Paid;
            public DateTime Expires;
            public JObject? PaymentData;
        }

        private class Refund
        {
            public string SourceId = "", TrxId = "";
            public Activation Activation = null!;
            public int Amount;
            public JObject PaymentData = null!;
        }
    }
}

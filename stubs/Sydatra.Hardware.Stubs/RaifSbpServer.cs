/*
 * Stand-in for Raiffeisen's SBP API for the cash link (QRVariable): GET sbp/v2/qrs/{qrId},
 * POST sbp/v1/qr-drafts/{qrId} (binds a draft the bank issued), POST payment/v1/orders,
 * GET/DELETE payment/v1/orders/{id}, POST/GET payments/v2/orders/{id}/refunds/{refundId}. It keeps
 * QR codes, orders and refunds in memory and checks the Bearer secret key. An order expires at its
 * expirationDate; a refund is in progress for a second, then completed. Pay(qrId) is the payer
 * paying the QR code's open order; Expire(qrId) lets that order's time run out now.
 */
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;

namespace Sydatra.Hardware.Stubs
{
    /// <summary>
    /// Handle routes on the method plus the first and third path segments counted from "sbp",
    /// "payment" or "payments", so the version segment is not checked, and ids come from the fourth
    /// and sixth segments. A request without the exact Bearer header gets 401 with no body. Order
    /// states are read through State, which turns a NEW order past its expiry into EXPIRED when it
    /// is read. Change picks the latest open order of a QR code under Sync. Unlike the bank,
    /// everything lives in this object's memory, and a refund turns COMPLETED only when it is read
    /// more than a second after it was created.
    /// </summary>
    public class RaifSbpServer : SbpHttpServer
    {
        private readonly string _secretKey;
        private readonly Dictionary<string, bool> _qrs = new Dictionary<string, bool>();
        private readonly List<Order> _orders = new List<Order>();
        private readonly List<Refund> _refunds = new List<Refund>();

        /// <param name="secretKey">The merchant's secret key.</param>
        /// <param name="draftQrIds">Cash-link QR drafts the bank issued, not yet bound to the merchant.</param>
        public RaifSbpServer(string secretKey, params string[] draftQrIds)
        {
            _secretKey = secretKey;
            foreach (var qrId in draftQrIds)
                _qrs[qrId] = false;
        }

        /// <summary>The payer pays the QR code's open order. False when it has none.</summary>
        public bool Pay(string qrId) => Change(qrId, order => order.Status = "PAID");

        /// <summary>The open order's time runs out now. False when it has none.</summary>
        public bool Expire(string qrId) => Change(qrId, order => order.Expires = DateTimeOffset.Now);

        private bool Change(string qrId, Action<Order> change)
        {
            lock (Sync)
            {
                var order = _orders.LastOrDefault(o => o.QrId == qrId && State(o) == "NEW");
                if (order == null)
                    return false;
                change(order);
                order.Date = DateTimeOffset.Now;
                return true;
            }
        }

        protected override (int Status, object? Body) Handle(string method, string[] path, NameValueCollection headers, JObject body)
        {
            if (headers["Authorization"] != "Bearer " + _secretKey)
                return (401, null);
            var route = path.SkipWhile(p => p != "sbp" && p != "payment" && p != "payments").ToArray();
            string Id(int i) => route.Length > i ? route[i] : "";
            switch (route.Length < 3 ? "" : method + " " + route[0] + "/" + route[2])
            {
                case "GET sbp/qrs":
                    if (!_qrs.TryGetValue(Id(3), out var bound))
                        return Error(404, "ERROR.NOT_FOUND", "QR-код не найден у данного партнера");
                    if (!bound)
                        return Error(400, "ERROR.QR_DRAFT_NOT_BOUND", "QR-код не привязан к партнеру");
                    return (200, new { qrId = Id(3), qrStatus = _orders.Any(o => o.QrId == Id(3) && State(o) == "NEW") ? "NEW" : "INACTIVE" });
                case "POST sbp/qr-drafts":
                    if (!_qrs.ContainsKey(Id(3)))
                        return Error(404, "ERROR.QR_DRAFT_NOT_REGISTERED", $"QR-draft с qrId: {Id(3)} не зарегистрирован");
                    _qrs[Id(3)] = true;
                    return (200, new { qrId = Id(3), qrStatus = "INACTIVE" });
                case "POST payment/orders":
                    return CreateOrder(body);
                case "GET payment/orders":
                case "DELETE payment/orders":
                    var order = _orders.FirstOrDefault(o => o.Id == Id(3));
                    if (order == null)
                        return Error(404, "ERROR.NOT_FOUND", $"Заказ с id = '{Id(3)}' не найден");
                    if (method == "GET")
                        return (200, ToJson(order));
                    if (State(order) != "NEW")
                        return Error(400, "ERROR.ORDER_NOT_CANCELLABLE", $"Заказ в статусе {order.Status} нельзя отменить");
                    order.Status = "CANCELLED";
                    order.Date = DateTimeOffset.Now;
                    return (200, null);
                case "POST payments/orders":
                case "GET payments/orders":
                    return method == "POST" ? CreateRefund(Id(3), Id(5), body) : GetRefund(Id(3), Id(5));
                default:
                    return (404, null);
            }
        }

        private (int, object?) CreateOrder(JObject body)
        {
            var qrId = (string?)body["qr"]?["id"];
            if (qrId == null || !_qrs.TryGetValue(qrId, out var bound) || !bound)
                return Error(400, "ERROR.NOT_FOUND", "QR-код не найден у данного партнера");
            var amount = (decimal?)body["amount"] ?? 0;
            if (amount <= 0)
                return Error(400, "ERROR.INVALID_REQUEST", "Передана некорректная сумма платежа");
            var expires = DateTimeOffset.Parse((string)body["expirationDate"]!);
            if (expires <= DateTimeOffset.Now)
                return Error(400, "ERROR.QR_EXPIRATION_DATE_NOT_VALID", "Неверная дата истечения QR-кода");
            foreach (var open in _orders.Where(o => o.QrId == qrId && State(o) == "NEW"))
                open.Status = "CANCELLED";
            var order = new Order
            {
                Id = (string?)body["id"] ?? Guid.NewGuid().ToString("N"),
                QrId = qrId,
                Amount = amount,
                Expires = expires,
                Status = "NEW",
                Date = DateTimeOffset.Now
            };
            _orders.Add(order);
            return (200, ToJson(order));
        }

        private (int, object?) CreateRefund(string orderId, string refundId, JObject body)
        {
            var order = _orders.FirstOrDefault(o => o.Id == orderId);
            if (order == null || State(order) != "PAID")
                return Error(400, "ERROR.INVALID_REQUEST", $"Заказ {orderId} не оплачен");
            if (_refunds.Any(r => r.OrderId == orderId && r.Id == refundId))
                return Error(400, "ERROR.INVALID_REQUEST", $"Возврат с refundId {refundId} уже оформлен");
            var amount = (decimal?)body["amount"] ?? 0;
            if (amount < 0.01m)
                return Error(400, "ERROR.INVALID_REQUEST", "Сумма возврата не может быть меньше 1 копейки");
            if (amount > order.Amount - _refunds.Where(r => r.OrderId == orderId && r.Status != "DECLINED").Sum(r => r.Amount))
                return Error(400, "ERROR.REFUND_INSUFFICIENT_FUNDS", "Сумма возврата больше суммы остатка по платежу");
            var refund = new Refund { OrderId = orderId, Id = refundId, Amount = amount, Status = "IN_PROGRESS", Created = DateTimeOffset.Now };
            _refunds.Add(refund);
            return (200, ToJson(refund));
        }

        private (int, object?) GetRefund(string orderId, string refundId)
        {
            var refund = _refunds.FirstOrDefault(r => r.OrderId == orderId && r.Id == refundId);
            if (refund == null)
                return Error(404, "ERROR.REFUND_NOT_FOUND", $"Возврат с refundId {refundId} не найден");
            if (refund.Status == "IN_PROGRESS" && DateTimeOffset.Now - refund.Created > TimeSpan.FromSeconds(1))
                refund.Status = "COMPLETED";
            return (200, ToJson(refund));
        }

        private static string State(Order order)
        {
            if (order.Status == "NEW" && DateTimeOffset.Now >= order.Expires)
            {
                order.Status = "EXPIRED";
                order.Date = order.Expires;
            }
            return order.Status;
        }

        private static object ToJson(Order order) => new
        {
            id = order.Id,
            amount = order.Amount,
            status = new { value = State(order), date = order.Date.ToString("yyyy-MM-dd'T'HH:mm:sszzz") },
            expirationDate = order.Expires.ToString("yyyy-MM-dd'T'HH:mm:sszzz"),
            qr = new { id = order.QrId }
        };

        private static object ToJson(Refund refund) => new
        {
            amount = refund.Amount,
            status = new { value = refund.Status, date = refund.Created.ToString("yyyy-MM-dd'T'HH:mm:sszzz") }
        };

        private static (int, object?) Error(int status, string code, string message) => (status, new { code, message });

        private class Order
        {
            public string Id = "", QrId = "", Status = "";
            public decimal Amount;
            public DateTimeOffset Expires, Date;
        }

        private class Refund
        {
            public string OrderId = "", Id = "", Status = "";
            public decimal Amount;
            public DateTimeOffset Created;
        }
    }
}

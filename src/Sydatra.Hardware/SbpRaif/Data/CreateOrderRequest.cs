using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRaif.Data
{
    /// <summary>
    /// Запрос создания заказа на кассовую ссылку
    /// </summary>
    public class CreateOrderRequest
    {
        /// <summary>Срок действия заказа (ISO 8601)</summary>
        [JsonProperty("expirationDate")]
        public string ExpirationDate { get; set; }

        /// <summary>Сумма в рублях, для копеек два знака после точки</summary>
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        /// <summary>Кассовая ссылка, на которую создается заказ</summary>
        [JsonProperty("qr")]
        public QrData Qr { get; set; }
    }

    /// <summary>
    /// Данные QR-кода заказа
    /// </summary>
    public class QrData
    {
        /// <summary>Идентификатор QR-кода</summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>Назначение платежа</summary>
        [JsonProperty("paymentDetails")]
        public string PaymentDetails { get; set; }
    }
}

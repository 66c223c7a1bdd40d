using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRaif.Data
{
    /// <summary>
    /// Запрос возврата по заказу
    /// </summary>
    public class RefundOrderRequest
    {
        /// <summary>Сумма возврата в рублях</summary>
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        /// <summary>Назначение платежа</summary>
        [JsonProperty("paymentDetails")]
        public string PaymentDetails { get; set; }
    }
}

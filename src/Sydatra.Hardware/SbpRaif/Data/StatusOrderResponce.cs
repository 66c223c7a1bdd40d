using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydatra.Hardware.SbpRaif.Data
{
    /// <summary>
    /// Заказ: ответ на создание заказа и на запрос его статуса
    /// </summary>
    public class StatusOrderResponce : BaseResponce
    {
        /// <summary>Идентификатор заказа</summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>Сумма в рублях</summary>
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        /// <summary>Статус заказа</summary>
        [JsonProperty("status")]
        public OrderStatus OrderStatus { get; set; }
    }

    /// <summary>
    /// Статус заказа и дата его установки
    /// </summary>
    public class OrderStatus
    {
        /// <summary>Состояние заказа</summary>
        [JsonProperty("value")]
        public OrderState State { get; set; }

        /// <summary>Дата (ISO 8601)</summary>
        [JsonProperty("date")]
        public string Date { get; set; }
    }

    /// <summary>
    /// Состояние заказа
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum OrderState
    {
        /// <summary>Создан, ожидает оплаты</summary>
        [EnumMember(Value = "NEW")]
        Created,

        /// <summary>Оплачен</summary>
        [EnumMember(Value = "PAID")]
        Paid,

        /// <summary>Истек срок оплаты</summary>
        [EnumMember(Value = "EXPIRED")]
        Expired,

        /// <summary>Отменен</summary>
        [EnumMember(Value = "CANCELLED")]
        Canceled
    }
}

using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydatra.Hardware.SbpRaif.Data
{
    /// <summary>
    /// Возврат по заказу: ответ на оформление возврата и на запрос его статуса
    /// </summary>
    public class RefundOrderResponce : BaseResponce
    {
        /// <summary>Сумма возврата в рублях</summary>
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        /// <summary>Статус возврата</summary>
        [JsonProperty("status")]
        public RefundStatus RefundStatus { get; set; }
    }

    /// <summary>
    /// Статус возврата
    /// </summary>
    public class RefundStatus
    {
        /// <summary>Состояние возврата</summary>
        [JsonProperty("value")]
        public RefundProgressStatus ProgressStatus { get; set; }

        /// <summary>Дата (ISO 8601)</summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>Причина отклонения возврата</summary>
        [JsonProperty("declineReason")]
        public string DeclinedReason { get; set; }
    }

    /// <summary>
    /// Состояние возврата
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RefundProgressStatus
    {
        /// <summary>В обработке</summary>
        [EnumMember(Value = "IN_PROGRESS")]
        OnProcess,

        /// <summary>Выполнен</summary>
        [EnumMember(Value = "COMPLETED")]
        Approved,

        /// <summary>Отклонен</summary>
        [EnumMember(Value = "DECLINED")]
        Declined
    }
}

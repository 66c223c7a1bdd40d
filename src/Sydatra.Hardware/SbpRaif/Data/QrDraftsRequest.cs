using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRaif.Data
{
    /// <summary>
    /// Запрос привязки драфта кассовой ссылки (QRVariable) к мерчанту
    /// </summary>
    public class QrDraftsRequest
    {
        /// <summary>Счет для зачисления</summary>
        [JsonProperty("account")]
        public string Account { get; set; }

        /// <summary>Описание QR-кода (до 32 символов), покупателю не отображается</summary>
        [JsonProperty("qrDescription")]
        public string QrDescription { get; set; }
    }
}

using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRaif.Data
{
    /// <summary>
    /// Ответ API СБП Райффайзенбанка: HTTP-код ответа и, при ошибке, её код и описание
    /// </summary>
    public class BaseResponce
    {
        /// <summary>HTTP-код ответа</summary>
        [JsonIgnore]
        public int RespCode { get; set; }

        /// <summary>Код ошибки (пусто при успехе)</summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>Описание ошибки</summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}

using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

public class QrcData
{
    /// <summary>
    /// Gets or sets QRC identifier.
    /// </summary>
    [JsonProperty("qrcId")]
    public string QrcId { get; set; }

    /// <summary>
    /// Gets or sets the QR code string.
    /// </summary>
    [JsonProperty("payload")]
    public string Payload { get; set; }

    /// <summary>
    /// Gets or sets encoded bitmap of the QR code in Base64.
    /// </summary>
    [JsonProperty("payloadBase64")]
    public string PayloadBase64 { get; set; }

    /// <summary>
    /// Gets or sets the string for writing NFC tags.
    /// </summary>
    [JsonProperty("payloadNfc")]
    public string PayloadNfc { get; set; }
}

using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

public class QrcCashStatusData
{
    /// <summary>
    /// Gets or sets cash QR code identifier.
    /// </summary>
    [JsonProperty("qrcId")]
    public string QrcId { get; set; }

    /// <summary>
    /// Gets or sets the status of the cash QR code.
    /// </summary>
    [JsonProperty("status")]
    public QrcCashStatus? Status { get; set; }

    /// <summary>
    /// Gets or sets parameters set identifier (required only if an error message is received about blocking a QRC for payment).
    /// </summary>
    [JsonProperty("trxId")]
    public string TrxId { get; set; }
}

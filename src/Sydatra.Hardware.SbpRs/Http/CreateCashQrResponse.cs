using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Response with the result of the service CreateCashQrResponse (specific for cash service).
/// </summary>
public class CreateCashQrResponse : BaseResponse
{
    /// <summary>
    /// Gets or sets data about the generated cash QR code.
    /// </summary>
    [JsonProperty("data")]
    public QrcCashStatusData Data { get; set; }
}

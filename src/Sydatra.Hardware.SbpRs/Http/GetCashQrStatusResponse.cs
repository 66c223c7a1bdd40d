using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Response with the result of the service GetCashQrStatusResponse (specific for cash service).
/// </summary>
public class GetCashQrStatusResponse : BaseResponse
{
    /// <summary>
    /// Gets or sets information about the status of the cash QR code.
    /// </summary>
    [JsonProperty("data")]
    public QrcCashStatusData Data { get; set; }

    /// <summary>
    /// Gets or sets параметры платежа в случае оплаты кассового QR-кода.
    /// </summary>
    [JsonProperty("paymentData")]
    public QrPaymentData PaymentData { get; set; }
}

using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Response with the result of the service RefundStatus (code <c>-25</c>: the payment has no refund).
/// </summary>
public class RefundStatusResponse : BaseResponse
{
    /// <summary>
    /// Gets or sets refund identifier within the trader.
    /// </summary>
    [JsonProperty("refundId")]
    public string RefundId { get; set; }

    /// <summary>
    /// Gets or sets parameter set identifier of the refund.
    /// </summary>
    [JsonProperty("trxId")]
    public string TrxId { get; set; }

    /// <summary>
    /// Gets or sets refund data.
    /// </summary>
    [JsonProperty("paymentData")]
    public RefundPaymentData PaymentData { get; set; }
}

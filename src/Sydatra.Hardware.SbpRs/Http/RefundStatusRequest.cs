using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Request for the RefundStatus service: the refund made for a payment.
/// </summary>
public class RefundStatusRequest : BaseRequest
{
    /// <summary>
    /// Initializes a new instance of the RefundStatusRequest class.
    /// </summary>
    /// <param name="sourceId">Source identifier of this request within the trader.</param>
    /// <param name="activationSourceId">Identifier of the activation (payment) that was refunded.</param>
    /// <param name="refundSourceId">Identifier of the refund within the trader; <c>null</c> for the last refund of the payment.</param>
    public RefundStatusRequest(string sourceId, string activationSourceId, string refundSourceId = null)
        : base(sourceId)
    {
        ActivationSourceId = activationSourceId;
        RefundSourceId = refundSourceId;
    }

    /// <summary>
    /// Gets or sets identifier of the activation (payment) that was refunded.
    /// </summary>
    [JsonProperty("activationSourceId")]
    public string ActivationSourceId { get; set; }

    /// <summary>
    /// Gets or sets identifier of the refund within the trader.
    /// </summary>
    [JsonProperty("refundSourceId")]
    public string RefundSourceId { get; set; }
}

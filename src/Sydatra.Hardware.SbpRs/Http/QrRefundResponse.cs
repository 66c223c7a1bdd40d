using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Response with the result of the service RefundPayment.
/// </summary>
public class QrRefundResponse : RsResponse
{
    /// <summary>
    /// Gets or sets refund identifier within the trader (order identifier in the store system).
    /// </summary>
    [JsonProperty("sourceId"), MaxLength(32)]
    public string SourceId { get; set; }

    /// <summary>
    /// Gets or sets parameter set identifier.
    /// </summary>
    [JsonProperty("trxId"), MaxLength(32)]
    public string TrxId { get; set; }

    /// <summary>
    /// Gets or sets service response code (see Response Codes for details).
    /// </summary>
    [JsonProperty("code"), MaxLength(8)]
    public string Code { get; set; }

    /// <summary>
    /// Gets or sets service response message.
    /// </summary>
    [JsonProperty("message"), MaxLength(256)]
    public string Message { get; set; }

    /// <summary>
    /// Gets or sets refund data.
    /// </summary>
    [JsonProperty("PaymentData")]
    public RefundPaymentData PaymentData { get; set; }
}

using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Parameters of a refund transfer.
/// </summary>
public class RefundPaymentData
{
    /// <summary>
    /// Gets or sets unique refund ID assigned by CFT (PSC).
    /// </summary>
    [JsonProperty("documentId")]
    public string DocumentId { get; set; }

    /// <summary>
    /// Gets or sets name of the bank that receives the refund.
    /// </summary>
    [JsonProperty("recipientBank")]
    public string RecepientBank { get; set; }

    /// <summary>
    /// Gets or sets name of the refund recipient (the payer of the original payment).
    /// </summary>
    [JsonProperty("recipientName")]
    public string RecepientName { get; set; }

    /// <summary>
    /// Gets or sets refund amount in the smallest monetary units (kopecks for the Russian ruble).
    /// </summary>
    [JsonProperty("amount")]
    public int Amount { get; set; }

    /// <summary>
    /// Gets or sets accounting date (settlement) in RFC3339 format.
    /// </summary>
    [JsonProperty("settlementDate")]
    public string SettlementDate { get; set; }
}

using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Request for перевод по операции.
/// </summary>
public class QrRefundRequest : RsRequest
{

    /// <summary>
    /// Gets or sets refund purpose.
    /// </summary>
    [JsonProperty("refundPurpose")]
    public string RefundPurpose { get; set; } = "000";
    /// <summary>
    /// Initializes a new instance of the QrRefundRequest class.
    /// </summary>
    /// <param name="sourceId">Идентификатор возврата на ТСП ( разрешены символы [0-9][a-z][A-Z] )</param>
    /// <param name="terminalId">Terminal Id registered by the trader in the set of terminals.</param>
    /// <param name="merchantId">Register identifier of the trader in the RS.</param>
    /// <param name="activationSourceID">Payment ID assigned by CFT.</param>
    /// <param name="amount">Refund amount.</param>
    /// <param name="currency">Refund currency.</param>
    public QrRefundRequest(string sourceId,
                           string terminalId,
                           string merchantId,
                           string activationSourceID,
                           decimal amount,
                           string currency = "RUB")
    {

        SourceId = sourceId;
        TerminalId = terminalId;
        ActivationSourceID = activationSourceID;
        MerchantId = merchantId;
        Currency = currency;
        Amount = (int)(amount * 100);
    }

    public QrRefundRequest(string sourceId,
                          string terminalId,
                          string merchantId,
                          string activationSourceID,
                          int amount,
                          string currency = "RUB")
    {
        SourceId = sourceId;
        TerminalId = terminalId;
        ActivationSourceID = activationSourceID;
        MerchantId = merchantId;
        Currency = currency;
        Amount = amount;
    }

    /// <summary>
    /// Gets or sets source identifier within the trader (order identifier in the store system) (unique).
    /// </summary>
    [JsonProperty("sourceId"), MaxLength(32)]
    public string SourceId { get; set; }

    /// <summary>
    /// Gets or sets payment identifier (original) in the bank.
    /// </summary>
    [JsonProperty("activationSourceId")]
    public string ActivationSourceID { get; set; }

    /// <summary>
    /// Gets or sets refund amount in the smallest monetary units (kopecks for the Russian ruble).
    /// For example, the payment amount "10 rubles 23 kopecks" should be transmitted as "1023".
    /// </summary>
    [JsonProperty("amount")]
    public int Amount { get; set; }

    /// <summary>
    /// Gets or sets refund currency.
    /// </summary>
    [JsonProperty("currency")]
    public string Currency { get; set; }

    /// <summary>
    /// Gets or sets the terminal Id registered by the trader in the set of terminals.
    /// </summary>
    [JsonProperty("terminalId"), MaxLength(12)]
    public string TerminalId { get; set; }

    /// <summary>
    /// Gets or sets the register identifier of the trader in the RS.
    /// </summary>
    [JsonProperty("merchantId"), MaxLength(32)]
    public string MerchantId { get; set; }

    /// <summary>
    /// Gets or sets электронная цифровая подпись (ЭЦП) ThinkClient (base64).
    /// </summary>
    [JsonProperty("msgSign")]
    public string MsgSign { get; set; }
}

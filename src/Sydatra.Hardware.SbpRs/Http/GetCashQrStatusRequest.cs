using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Request for the <c>StatusQrc</c> service of the RS (specific for test service).
/// </summary>
public class GetCashQrStatusRequest : RsRequest
{
    /// <summary>
    /// Initializes a new instance of the GetCashQrStatusRequest class.
    /// </summary>
    /// <param name="activationSourceId"> Идентификатор активируемой операции ( на ТСП)</param>
    /// <param name="terminalId">Идентификатор терминала</param>
    /// <param name="merchantId">Идентификатор Мерчанта</param>
    public GetCashQrStatusRequest(string activationSourceId, string terminalId, string merchantId)
    {
        ActivationSourceId = activationSourceId;
        TerminalId = terminalId;
        MerchantId = merchantId;
    }

    /// <summary>
    /// Gets or sets parameters set identifier, which was returned in the response of the ActivateCashQrcResponse service. Spaces are not allowed.
    /// </summary>
    [JsonProperty("activationSourceId")]
    public string ActivationSourceId { get; set; }

    /// <summary>
    /// Gets or sets terminal ID registered by the trader in the terminal set. Spaces are not allowed.
    /// </summary>
    [JsonProperty("terminalId")]
    public string TerminalId { get; set; }

    /// <summary>
    /// Gets or sets trader register identifier in the RS. Spaces are not allowed.
    /// </summary>
    [JsonProperty("merchantId")]
    public string MerchantId { get; set; }
}

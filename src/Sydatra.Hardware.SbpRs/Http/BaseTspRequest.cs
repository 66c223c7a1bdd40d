using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Request for the ReportCashQrc service of the RS (specific for cash service).
/// </summary>
public class BaseTspRequest : BaseRequest
{
    /// <summary>
    /// Initializes a new instance of the BaseTspRequest class.
    /// </summary>
    public BaseTspRequest()
    {
    }

    public BaseTspRequest(string sourceId,
        string terminalId,
        string merchantId,
        string account,
        string redirectUrl)
        : base(sourceId)
    {
        TerminalId = terminalId;
        MerchantId = merchantId;
        Account = account;
        RedirectUrl = redirectUrl;
    }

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
    /// Gets or sets the trader account to which the funds are credited (in this case, the account is not linked to the QRC).
    /// </summary>
    [JsonProperty("account"), MaxLength(20)]
    public string Account { get; set; }

    /// <summary>
    /// Gets or sets address (URL) to which the client device must be returned after payment.
    /// </summary>
    [JsonProperty("redirectUrl"), MaxLength(1024)]
    public string RedirectUrl { get; set; }
}

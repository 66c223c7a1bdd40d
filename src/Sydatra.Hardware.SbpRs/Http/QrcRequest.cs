using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Request for the ReportCashQrc service of the RS (specific for cash service).
/// </summary>
public class QrcRequest : BaseTspRequest
{
    /// <summary>
    /// Initializes a new instance of the QrcRequest class.
    /// </summary>
    /// <param name="sourceId">Source identifier within the trader (order identifier in the store system).</param>
    /// <param name="terminalId">Terminal Id registered by the trader in the set of terminals.</param>
    /// <param name="merchantId">Register identifier of the trader in the RS.</param>
    /// <param name="account">Trader account to which the funds are credited.</param>
    /// <param name="qrcId">Identifier of the QR code in the RS.</param>
    /// <param name="redirectUrl">Redirect url after scan.</param>
    public QrcRequest(
        string sourceId,
        string terminalId,
        string merchantId,
        string account,
        string qrcId,
        string redirectUrl)
        : base(
            sourceId,
            terminalId,
            merchantId,
            account,
            redirectUrl)
    {
        QrcId = qrcId;
    }

    /// <summary>
    /// Gets or sets identifier of the QR code in the RS.
    /// </summary>
    [JsonProperty("qrcId")]
    public string QrcId { get; set; }
}

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Request for the ReportCashQrc service of the RS (specific for cash service).
/// </summary>
public class DeActivateCashQrRequest : QrcRequest
{
    /// <summary>
    /// Initializes a new instance of the DeActivateCashQrRequest class.
    /// </summary>
    /// <param name="sourceId">Source identifier within the trader (order identifier in the store system).</param>
    /// <param name="terminalId">Terminal Id registered by the trader in the set of terminals.</param>
    /// <param name="merchantId">Register identifier of the trader in the RS.</param>
    /// <param name="account">Trader account to which the funds are credited.</param>
    /// <param name="qrcId">Identifier of the QR code in the RS.</param>
    public DeActivateCashQrRequest(
        string sourceId,
        string terminalId,
        string merchantId,
        string account,
        string qrcId)
        : base(sourceId, terminalId, merchantId, account, qrcId, null)
    {
    }
}

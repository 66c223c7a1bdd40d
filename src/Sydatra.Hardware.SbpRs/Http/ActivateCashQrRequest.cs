using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Request for the ReportCashQrc service of the RS (specific for cash service).
/// </summary>
public class ActivateCashQrRequest : BaseRequest
{
    public ActivateCashQrRequest(
        string sourceId,
        string terminalId,
        string merchantId,
        string account,
        string qrcId,
        decimal amount,
        string paymentPurpose,
        byte cashQrcExpire = 1,
        string currency = "RUB")
        : base(sourceId)
    {
        Amount = ((int)(amount * 100)).ToString();
        PaymentPurpose = paymentPurpose;
        CashQrcExpire = cashQrcExpire.ToString();
        Currency = currency;
        TerminalId = terminalId;
        MerchantId = merchantId;
        Account = account;
        QrcId = qrcId;
    }

    public ActivateCashQrRequest(
        string sourceId,
        string terminalId,
        string merchantId,
        string account,
        string qrcId,
        int amount,
        string paymentPurpose,
        byte cashQrcExpire = 1,
        string currency = "RUB")
        : base(sourceId)
    {
        Amount = amount.ToString();
        PaymentPurpose = paymentPurpose;
        CashQrcExpire = cashQrcExpire.ToString();
        Currency = currency;
        TerminalId = terminalId;
        MerchantId = merchantId;
        Account = account;
        QrcId = qrcId;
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
    /// Gets or sets identifier of the QR code in the RS.
    /// </summary>
    [JsonProperty("qrcId"), MaxLength(32)]
    public string QrcId { get; set; }

    /// <summary>
    /// Gets or sets amount in the smallest monetary units (kopecks for the Russian ruble).
    /// For example, the payment amount "10 rubles 23 kopecks" should be transmitted as "1023".
    /// </summary>
    [JsonProperty("amount"), MaxLength(10)]
    public string Amount { get; set; }

    /// <summary>
    /// Gets or sets payment currency.
    /// </summary>
    [JsonProperty("currency"), MaxLength(3)]
    public string Currency { get; set; }

    /// <summary>
    /// Gets or sets payment purpose.
    /// </summary>
    [JsonProperty("paymentPurpose"), MaxLength(128)]
    public string PaymentPurpose { get; set; }

    /// <summary>
    /// Gets or sets the period of time in minutes during which a payment can be accepted.
    /// Available values are from 1 to 60.
    /// </summary>
    [JsonProperty("cashQrcExpire"), MaxLength(2)]
    public string CashQrcExpire { get; set; }
}

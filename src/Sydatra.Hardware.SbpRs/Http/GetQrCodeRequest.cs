using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Sydatra.Hardware.SbpRs.Http;

public class GetQrCodeRequest : BaseTspRequest
{
    public static GetQrCodeRequest StaticRequest(
        string sourceId,
        string terminalId,
        string merchantId,
        string account,
        string templateVersion = "01")
    {
        return new GetQrCodeRequest
        {
            SourceId = sourceId,
            TerminalId = terminalId,
            MerchantId = merchantId,
            QrcType = QrType.Static,
            Account = account,
            TemplateVersion = templateVersion
        };
    }

    /// <summary>
    /// Get or sets QRC type (static or dynamic)
    /// </summary>
    [JsonProperty("qrcType"), MaxLength(2)]
    public QrType QrcType { get; set; }

    /// <summary>
    /// Gets or sets payment amount.
    /// <para>
    /// If the QRC is static, then amount is <c>0</c>.
    /// </para>
    /// <para>
    /// If the QRC is dynamic, then amount in the smallest monetary units (kopecks for the Russian ruble).
    /// For example, the payment amount "10 rubles 23 kopecks" should be transmitted as "1023".
    /// </para>
    /// </summary>
    [JsonProperty("amount"), MaxLength(10)]
    public int Amount { get; set; }

    /// <summary>
    /// Gets or sets payment currency.
    /// <para>
    /// If the QRC is static, then currency should be <c>null</c>.
    /// </para>
    /// </summary>
    [JsonProperty("currency"), MaxLength(3)]
    public string Currency { get; set; }


    /// <summary>
    /// Gets or sets payment purpose.
    /// <para>
    /// If the QRC is static, then payment purpose should be <c>null</c>.
    /// </para>
    /// </summary>
    [JsonProperty("paymentPurpose"), MaxLength(128)]
    public string PaymentPurpose { get; set; }

    /// <summary>
    /// Gets or sets the QR code template version.
    /// </summary>
    [JsonProperty("templateVersion"), MaxLength(2)]
    public string TemplateVersion { get; set; } = "01";

    /// <summary>
    /// Initializes a new instance of the GetQrCodeRequest class.
    /// </summary>
    /// <remarks>
    /// Default template version: 01
    /// </remarks>
    public GetQrCodeRequest()
    { }
}

internal class GetQrCodeResponse
{
    /// <summary>
    /// Gets or sets source identifier within the trader (order identifier in the store system).
    /// </summary>
    [MaxLength(32)]
    public string sourceId { get; set; }

    /// <summary>
    /// Gets or sets QRC/c2bPayment Id in the RS.
    /// </summary>
    [MaxLength(32)]
    [JsonProperty("operationId")]
    public string operatonId { get; set; }

    /// <summary>
    /// Gets or sets service response code (see Response Codes for details).
    /// </summary>
    [MaxLength(8)]
    public string code { get; set; }
}

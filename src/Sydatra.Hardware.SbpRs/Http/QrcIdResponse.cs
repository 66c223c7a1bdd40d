using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

using System.Collections.Generic;

/// <summary>
/// Response containing the reserved QR code identifiers and static QR code images.
/// </summary>
public class QrcIdResponse : BaseResponse
{
    /// <summary>
    /// Initializes a new instance of the QrcIdResponse class.
    /// </summary>
    public QrcIdResponse()
    {
    }

    /// <summary>
    /// Initializes a new instance of the QrcIdResponse class.
    /// </summary>
    /// <param name="sourceId">Source identifier within the trader (order identifier in the store system).</param>
    /// <param name="operationId">QR code identifier in the PSC.</param>
    /// <param name="code">Service response code.</param>
    /// <param name="message">Service response text message</param>
    /// <param name="data">Data about reserved QR codes.</param>
    public QrcIdResponse(string sourceId, string operationId, string code, string message, List<QrcData> data)
        : base(sourceId, operationId, code, message)
    {
        Data = data;
    }

    /// <summary>
    /// Gets or sets data about reserved QR codes.
    /// </summary>
    [JsonProperty("data")]
    public List<QrcData> Data { get; set; } = new List<QrcData>();
}

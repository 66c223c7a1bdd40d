using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

public class BaseResponse : RsResponse
{
    public BaseResponse()
    {
    }

    /// <summary>
    /// Initializes a new instance of the BaseResponse class.
    /// </summary>
    /// <param name="sourceId">Source identifier within the trader (order identifier in the store system).</param>
    /// <param name="operationId">QRC/c2bPayment Id in the RS.</param>
    /// <param name="code">Service response code.</param>
    /// <param name="message">Service response text message.</param>
    public BaseResponse(string sourceId, string operationId, string code, string message)
    {
        SourceId = sourceId;
        OperationId = operationId;
        Code = code;
        Message = message;
    }

    /// <summary>
    /// Gets or sets source identifier within the trader (order identifier in the store system).
    /// </summary>
    [JsonProperty("sourceId"), MaxLength(32)]
    public string SourceId { get; set; }

    /// <summary>
    /// Gets or sets QRC/c2bPayment Id in the RS.
    /// </summary>
    [JsonProperty("operationId"), MaxLength(32)]
    public string OperationId { get; set; }

    /// <summary>
    /// Gets or sets service response code (see Response Codes for details).
    /// </summary>
    [JsonProperty("code")]
    public string Code { get; set; }

    /// <summary>
    /// Gets or sets service response text message (see Response Codes for details).
    /// </summary>
    [JsonProperty("message")]
    public string Message { get; set; }
}

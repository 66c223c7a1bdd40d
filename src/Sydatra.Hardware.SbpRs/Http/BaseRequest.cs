using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

public class BaseRequest : RsRequest
{
    /// <summary>
    /// Initializes a new instance of the BaseRequest class.
    /// </summary>
    public BaseRequest()
    {
    }

    /// <summary>
    /// Initializes a new instance of the BaseRequest class.
    /// </summary>
    /// <param name="sourceId">Source identifier within the trader (order identifier in the store system).</param>
    public BaseRequest(string sourceId)
    {
        SourceId = sourceId;
    }

    /// <summary>
    /// Gets or sets source identifier within the trader (order identifier in the store system) (unique).
    /// </summary>
    [JsonProperty("sourceId"), MaxLength(32)]
    public string SourceId { get; set; }
}

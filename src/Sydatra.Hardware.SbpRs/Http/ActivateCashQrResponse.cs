using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Response with the result of the service ActivateCashQrResponse (specific for cash service).
/// </summary>
public class ActivateCashQrResponse : BaseResponse
{
    /// <summary>
    /// Gets or sets the parameter set identifier that is required for the service GetCashQrStatus.
    /// </summary>
    [JsonProperty("paramsId"), MaxLength(32)]
    public string ParamsId { get; set; }
}

using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// QRC type, sent as its two-digit code.
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum QrType
{
    /// <summary>
    /// Static QRC (code <c>01</c>).
    /// </summary>
    [EnumMember(Value = "01")]
    Static,

    /// <summary>
    /// Dynamic QRC (code <c>02</c>).
    /// </summary>
    [EnumMember(Value = "02")]
    Dynamic
}

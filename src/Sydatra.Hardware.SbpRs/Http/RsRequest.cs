namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Base of every request body that <see cref="RsClient"/> sends to the SBP service of the RS.
/// </summary>
public abstract class RsRequest
{
}

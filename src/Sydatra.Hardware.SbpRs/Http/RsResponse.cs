namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Base of every response body that <see cref="RsClient"/> reads from the SBP service of the RS.
/// </summary>
public abstract class RsResponse
{
}

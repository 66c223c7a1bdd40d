namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Response with the result of the service DeActivateCashQrResponse (specific for cash service).
/// </summary>
public class DeActivateCashQrResponse : BaseResponse
{
}

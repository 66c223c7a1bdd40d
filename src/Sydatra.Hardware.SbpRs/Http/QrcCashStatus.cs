namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Status of the cash QR code (the <c>status</c> field of the GetCashQrStatus service).
/// </summary>
public enum QrcCashStatus
{
    /// <summary>
    /// The operation is registered, the payment has not started yet.
    /// </summary>
    Not_Started,

    /// <summary>
    /// The cash QR code is activated and waits for the payment.
    /// </summary>
    Activate,

    /// <summary>
    /// The cash QR code is not activated (deactivated or expired) and takes no payment.
    /// </summary>
    NotActivate,

    /// <summary>
    /// The payment is received in full.
    /// </summary>
    Paid,

    /// <summary>
    /// Only a part of the amount is paid.
    /// </summary>
    PartialPaid
}

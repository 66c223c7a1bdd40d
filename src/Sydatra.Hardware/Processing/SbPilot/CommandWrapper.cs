/*
 * Calls the bank's card payment library in-process: authorization with the extended answer,
 * two-stage commit and rollback, close of day and the full report. Every call's result goes through
 * CheckError, which lets success and the loyalty first call pass and throws for the rest.
 */
using System.Runtime.InteropServices;
using Sydatra.Hardware.Processing.SbPilot.Native;

namespace Sydatra.Hardware.Processing.SbPilot;

/// <summary>
/// Static, so _lastAuthCode is shared by every caller in the process.
/// </summary>
internal static class CommandWrapper
{
    /// <summary>Код ответа "первый вызов Спасибо": требуется повторная оплата с учётом скидки</summary>
    private const int SpasiboFirstCall = 0x1101;

    /// <summary>
    /// Set by each authorization that passes CheckError and read by SuspendTransaction.
    /// </summary>
    private static string _lastAuthCode = string.Empty;

    public static bool IsSpasiboFirstCall(int errorCode) => errorCode == SpasiboFirstCall;

    /// <summary>
    /// Non-numeric text gives false.
    /// </summary>
    public static bool IsSpasiboFirstCall(string result) => int.TryParse(result, out var code) && IsSpasiboFirstCall(code);

    /// <summary>
    /// A result of 0 or the loyalty first-call constant returns normally. Any other code throws,
    /// with message and reason from SbErrorCodes.
    /// </summary>
    public static void CheckError(int result)
    {
        if (result == 0 || IsSpasiboFirstCall(result))
            return;
        throw new ProcessingException(result, SbErrorCodes.GetErrorMessage(result), SbErrorCodes.GetReason(result));
    }

    /// <summary>
    /// A first-call answer passes CheckError without an exception. Its card id is handed out so the
    /// caller can repeat the payment with the discount applied; otherwise loyalityCard is null.
    /// </summary>
    public static AuthAnswer14 Authorization(int amount, out string? loyalityCard)
    {
        var answer = Authorize(Native.TransactionType.Purchase, amount, null, null);
        loyalityCard = IsSpasiboFirstCall(answer.ErrorCode) ? answer.CardID : null;
        return answer;
    }

    public static AuthAnswer14 AuthorizationWithHash(int amount, string hash) => Authorize(Native.TransactionType.Purchase, amount, hash, null);

    /// <summary>
    /// The original RRN goes into the request so the library can find the payment.
    /// </summary>
    public static AuthAnswer14 ReturnAmountToCard(int amount, string rrn) => Authorize(Native.TransactionType.Refund, amount, null, rrn);

    /// <summary>
    /// Uses the auth code of the latest authorization in this process, not a parameter. It must
    /// follow an Authorize call; otherwise it sends an empty string.
    /// </summary>
    public static void SuspendTransaction(int amount) => CheckError(SuspendTrx((uint)amount, _lastAuthCode));

    public static void CommitTransaction(int amount, string authCode) => CheckError(CommitTrx((uint)amount, authCode));

    public static void RollBackTransaction(int amount, string authCode) => CheckError(RollbackTrx((uint)amount, authCode));

    /// <summary>
    /// The id joins RRN and auth code with ';', for example "123456789012;ABC123". The cheque text
    /// is one unsplit string in one slip.
    /// </summary>
    public static TransactionResponse ToResponse(AuthAnswer14 answer) =>
        new TransactionResponse($"{answer.RRN};{answer.AuthCode}", new[] { new[] { TakeCheque(answer.ans.Cheque) } });

    public static EncashmentResponse CloseDay()
    {
        var answer = new AuthAnswer();
        CheckError(close_day(ref answer));
        // Close of day reports no per-type totals.
        return new EncashmentResponse(new[] { TakeCheque(answer.Cheque) }, Array.Empty<TransactionDescription>());
    }

    public static string[] GetFullReport()
    {
        var answer = new AuthAnswer();
        CheckError(get_statistics(ref answer));
        return new[] { TakeCheque(answer.Cheque) };
    }

    /// <summary>
    /// The library fills the struct passed by ref. If CheckError throws, _lastAuthCode keeps its
    /// old value. Track2 is always null here.
    /// </summary>
    private static AuthAnswer14 Authorize(Native.TransactionType type, int amount, string? hash, string? rrn)
    {
        var answer = new AuthAnswer14 { ans = new AuthAnswer { TransactionType = type, Amount = amount }, Hash = hash, RRN = rrn };
        CheckError(card_authorize14(null, ref answer));
        // A null auth code is stored as "".
        _lastAuthCode = answer.AuthCode ?? string.Empty;
        return answer;
    }

    /// <summary>Читает текст чека, выделенный библиотекой, и освобождает его память</summary>
    private static string TakeCheque(nint cheque)
    {
        // A zero pointer means no cheque; nothing is freed.
        if (cheque == 0)
            return string.Empty;
        // The text is copied before GlobalFree, and the pointer must not be read afterwards. Each
        // cheque should pass through here once.
        var text = Marshal.PtrToStringAnsi(cheque) ?? string.Empty;
        GlobalFree(cheque);
        return text;
    }

    /// <summary>
    /// The library uses the cdecl convention, and strings go to it as ANSI.
    /// </summary>
    [DllImport("pilot_nt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    private static extern int card_authorize14(string? track2, ref AuthAnswer14 answer);

    [DllImport("pilot_nt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    private static extern int SuspendTrx(uint amount, string authCode);

    [DllImport("pilot_nt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    private static extern int CommitTrx(uint amount, string authCode);

    [DllImport("pilot_nt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    private static extern int RollbackTrx(uint amount, string authCode);

    [DllImport("pilot_nt.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int close_day(ref AuthAnswer answer);

    [DllImport("pilot_nt.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int get_statistics(ref AuthAnswer answer);

    [DllImport("kernel32.dll")]
    private static extern nint GlobalFree(nint memory);
}

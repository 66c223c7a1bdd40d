/*
 * Result of a marking-code check: the code, the KM server status and the online and local results.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Результат проверки кода маркировки
    /// </summary>
    public class ValidateMarking
    {
        public ValidateMarking(string markingCode, KMServerCheckingStatus status, int onlineErrorCode, string onlineErrorText,
            int localResult, int localError, string localErrorText)
        {
            MarkingCode = markingCode;
            Status = status;
            OnlineErrorCode = onlineErrorCode;
            OnlineErrorText = onlineErrorText;
            LocalResult = localResult;
            LocalError = localError;
            LocalErrorText = localErrorText;
        }

        public string MarkingCode { get; }
        public KMServerCheckingStatus Status { get; }
        public int OnlineErrorCode { get; }
        public string OnlineErrorText { get; }
        public int LocalResult { get; }
        public int LocalError { get; }
        public string LocalErrorText { get; }
    }
}

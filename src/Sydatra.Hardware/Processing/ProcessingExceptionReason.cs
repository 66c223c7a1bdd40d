/*
 * Reasons a terminal operation fails.
 */
namespace Sydatra.Hardware.Processing
{
    /// <summary>
    /// ConnectionError is 0, so a default reason reads as a connection failure rather than Unknown.
    /// </summary>
    public enum ProcessingExceptionReason
    {
        /// <summary>
        /// Ошибка при подключении
        /// </summary>
        ConnectionError,
        /// <summary>
        /// Произошла отмена со стороны пользователя
        /// </summary>
        UserCancel,
        /// <summary>
        /// Отмена с неизвестной причиной
        /// </summary>
        Unknown,
        /// <summary>
        /// Ошибка терминала
        /// </summary>
        TerminalError
    }
}

/*
 * Immutable device notification with importance and message. The exception constructor sets
 * importance to Error; the other constructor leaves Exception null.
 */
using System;

namespace Sydatra
{
    /// <summary>
    /// Уведомление устройства
    /// </summary>
    public class Notification
    {
        public Notification(Importance importance, string message)
        {
            Importance = importance;
            Message = message;
        }

        public Notification(Exception exception, string message) : this(Importance.Error, message)
        {
            Exception = exception;
        }

        public Importance Importance { get; }

        public string Message { get; }

        public Exception? Exception { get; }
    }
}

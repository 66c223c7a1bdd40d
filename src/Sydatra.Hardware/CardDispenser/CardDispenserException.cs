/*
 * Exception type for card dispenser failures, carrying a message and optionally the exception that
 * caused it.
 */
namespace Sydatra.Hardware.CardDispenser
{
    /// <summary>Исключение, возникающее при ошибках диспенсера карт</summary>
    public class CardDispenserException : Exception
    {
        public CardDispenserException(string message) : base(message) { }

        public CardDispenserException(string message, Exception innerException) : base(message, innerException) { }
    }
}

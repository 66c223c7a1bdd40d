using System;
using System.Collections.Generic;

namespace Sydatra.Hardware.CardReader
{
    /// <summary>
    /// Ошибка считывателя карт
    /// </summary>
    public class CardReaderException : Exception
    {
        public CardReaderException(IEnumerable<ErrorDescriptor> errors, string message, Exception? innerException = null)
            : base(message, innerException)
        {
            ErrorDescriptor = errors;
        }

        public CardReaderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Ошибки считывателя; null, если ошибка не от считывателя
        /// </summary>
        public IEnumerable<ErrorDescriptor>? ErrorDescriptor { get; }
    }
}

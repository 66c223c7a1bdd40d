/*
 * Defines an exception for printer failures that carries a message, an optional inner exception
 * and an integer error code (0 when none is given).
 */
using System;
using System.Runtime.Serialization;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Represents errors that occur during printer operation.
    /// </summary>
    public class PrinterException : Exception
    {
        /// <summary>
        /// Error code.
        /// </summary>
        public int ErrorCode { get; }

        public PrinterException(String message)
            : this(message, null)
        {
        }

        public PrinterException(String message, Exception inner)
            : this(0, message, inner)
        {
        }

        public PrinterException(int code, String message)
            : this(code, message, null)
        {
        }

        public PrinterException(int code, String message, Exception inner)
            : base(message, inner)
        {
            ErrorCode = code;
        }

        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        protected PrinterException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }
}

/*
 * Defines an exception for display failures that carries a message, an optional inner exception
 * and an integer error code. The public constructors chain down to the three-argument one, which
 * passes the message and inner exception to the base Exception and records the code. Overloads
 * that take no code supply 0, so a zero ErrorCode also marks an exception created without an
 * explicit code. The protected constructor hands SerializationInfo and StreamingContext straight
 * to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Sydatra.Hardware.Display
{
    /// <summary>
    /// Represents errors that occur during display operation.
    /// </summary>
    public class DisplayException : Exception
    {
        /// <summary>
        /// Error code.
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        ///  Initializes a new instance of the <see cref="DisplayException"/> class.
        /// </summary>
        /// <param name="messege">
        /// The error message string.
        /// </param>
        public DisplayException(String messege)
            : this(messege, null)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="DisplayException"/> class.
        /// </summary>
        /// <param name="message">
        /// The error message string.
        /// </param>
        /// <param name="inner">
        /// The inner exception.
        /// </param>
        public DisplayException(String message, Exception inner)
            : this(0, message, inner)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="DisplayException"/> class.
        /// </summary>
        /// <param name="code">
        /// The error code.
        /// </param>
        /// <param name="message">
        /// The error message.
        /// </param>
        public DisplayException(int code, String message)
            : this(code, message, null)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="DisplayException"/> class.
        /// </summary>
        /// <param name="code">
        /// The error code.
        /// </param>
        /// <param name="message">
        /// The error message.
        /// </param>
        ///<param name="inner">
        /// The inner exception.
        /// </param>
        public DisplayException(int code, String message, Exception inner)
            : base(message, inner)
        {
            // Every public constructor ends up here, so this is the only place ErrorCode is set,
            // and having only a getter it cannot change afterwards; for example, new
            // DisplayException("x") goes to ("x", null), then to (0, "x", null), giving ErrorCode
            // 0.
            ErrorCode = code;
        }

        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        protected DisplayException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }
}

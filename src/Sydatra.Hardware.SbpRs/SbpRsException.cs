/*
 * Carries an integer error code with the message, and writes and reads that code during
 * serialization so it survives a round trip.
 */
using System;
using System.Runtime.Serialization;


namespace Sydatra.Hardware.SbpRs
{
    [Serializable]
    public class SbpRsException : Exception
    {
        /// <summary>
        /// Zero when built from a message alone, since those constructors pass 0.
        /// </summary>
        public int ErrorCode { get; }

        public SbpRsException(string message, Exception innerException)
            : this(0, message, innerException)
        {
        }

        /// <summary>
        /// The message becomes the code's text, so code 500 gives the message "500".
        /// </summary>
        public SbpRsException(int code)
            : this(code, code.ToString())
        {
        }

        public SbpRsException(string message)
            : this(0, message)
        {
        }

        public SbpRsException(int code, string message)
            : this(code, message, null)
        {
        }

        public SbpRsException(int code, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = code;
        }

        protected SbpRsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This key must match the one written in GetObjectData.
            ErrorCode = info.GetInt32("SbpRsException.ErrorCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("SbpRsException.ErrorCode", ErrorCode);
        }
    }
}

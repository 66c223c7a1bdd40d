/*
 * An exception raised for processing failures that carries a numeric error code and a reason
 * value; the application reads the reason to decide how to present the failure. Every public
 * constructor passes through to the four-argument one and fills in defaults along the way. A
 * message-only call gets code 0 and reason Unknown. A code-only call uses the code's decimal text
 * as the message. The serialization constructor and GetObjectData share the same key names, so
 * both extra values survive a round trip.
 */
using System;
using System.Runtime.Serialization;

namespace Sydatra.Hardware.Processing
{
    /// <summary>Исключение возникающее при проблемах с процессингом</summary>
    [Serializable]
    public class ProcessingException : Exception
    {
        /// <summary>Код ошибки</summary>
        public int ErrorCode { get; }

        /// <summary>
        /// Код причины ошибки. Пробрасывается в приложение, которое на основе кода ошибки решает как отображать исключение.
        /// </summary>
        public ProcessingExceptionReason ProcessingExceptionReason { get; }

        /// <summary>
        /// Создает новый экземпляр класса <see cref="ProcessingException"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке, описывающее причину данного исключения.</param>
        public ProcessingException(string message) : this(message, null) {}

        /// <summary>
        /// Создает новый экземпляр класса <see cref="ProcessingException"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке, описывающее причину данного исключения.</param>
        /// <param name="innerException">Исключение, которое явилось причиной данного исключения. Если параметр <paramref name="innerException"/> не равен <see langword="null"/>, то текущее исключение является результаом обработки внутреннего исключения в блоке catch.</param>
        public ProcessingException(string message, Exception? innerException) : this(0, message, ProcessingExceptionReason.Unknown, innerException) {}
        
        /// <summary>
        /// Создает новый экземпляр класса <see cref="ProcessingException"/>.
        /// </summary>
        /// <param name="code">Код ошибки.</param>
        /// <param name="processingExceptionReason">Код причины ошибки.</param>
        public ProcessingException(int code, ProcessingExceptionReason processingExceptionReason) : this(code, code.ToString(), processingExceptionReason) {}

        /// <summary>
        /// Создает новый экземпляр класса <see cref="ProcessingException"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке, описывающее причину данного исключения.</param>
        /// <param name="processingExceptionReason">Код причины ошибки.</param>
        public ProcessingException(string message, ProcessingExceptionReason processingExceptionReason) : this(0, message, processingExceptionReason) {}

        /// <summary>
        /// Создает новый экземпляр класса <see cref="ProcessingException"/>.
        /// </summary>
        /// <param name="code">Код ошибки.</param>
        /// <param name="message">Сообщение об ошибке, описывающее причину данного исключения.</param>
        /// <param name="processingExceptionReason">Код причины ошибки.</param>
        public ProcessingException(int code, string message, ProcessingExceptionReason processingExceptionReason) : this(code, message, processingExceptionReason, null) {}
        
        /// <summary>
        /// Создает новый экземпляр класса <see cref="ProcessingException"/>.
        /// </summary>
        /// <param name="code">Код ошибки.</param>
        /// <param name="message">Сообщение об ошибке, описывающее причину данного исключения.</param>
        /// <param name="processingExceptionReason">Код причины ошибки.</param>
        /// <param name="innerException">Исключение, которое явилось причиной данного исключения. Если параметр <paramref name="innerException"/> не равен <see langword="null"/>, то текущее исключение является результаом обработки внутреннего исключения в блоке catch.</param>
        public ProcessingException(int code, string message, ProcessingExceptionReason processingExceptionReason, Exception? innerException) : base(message, innerException)
        {
            // Example: new ProcessingException(42, ProcessingExceptionReason.Unknown) goes through
            // the code-only overload, so ErrorCode is 42 and Message is the text "42".
            ErrorCode = code;
            // The reason is stored unchanged; only the overloads that take no reason set it to
            // Unknown.
            ProcessingExceptionReason = processingExceptionReason;
        }

        /// <summary>
        /// Создает новый экземпляр класса <see cref="ProcessingException"/> на основе сериализованных данных.
        /// </summary>
        /// <param name="info">Объект <see cref="SerializationInfo"/>, который хранит сериализованные данные об объекте.</param>
        /// <param name="context">Объект <see cref="StreamingContext"/>. В котором содержится информация о контексте сериализации.</param>
        protected ProcessingException(System.Runtime.Serialization.SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads back the exact keys written by GetObjectData. GetInt32 throws if a key is
            // absent, so renaming a key on only one side breaks reading data written earlier.
            ErrorCode = info.GetInt32("ProcessingException.ErrorCode");
            // The reason travels as its underlying int and is cast back without a range check. An
            // int outside the named values therefore gives an unnamed enum value instead of an
            // error.
            ProcessingExceptionReason = (ProcessingExceptionReason)info.GetInt32("ProcessingException.ProcessingExceptionReason");
        }

        /// <summary>
        /// Получает объект с сериализованными данными.
        /// </summary>
        /// <param name="info">Объект <see cref="SerializationInfo"/>, который хранит сериализованные данные об объекте.</param>
        /// <param name="context">Объект <see cref="StreamingContext"/>, который содержит контекстную информацию об источнике или назначении.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
        {
            // The base class writes its own data first: message, inner exception and stack trace.
            // The two extra values follow under keys prefixed with the class name, which keeps
            // them apart from the base keys.
            base.GetObjectData(info, context);
            info.AddValue("ProcessingException.ErrorCode", ErrorCode);
            // Stored as an int to match the GetInt32 read in the serialization constructor.
            info.AddValue("ProcessingException.ProcessingExceptionReason", (int)ProcessingExceptionReason);
        }
    }
}

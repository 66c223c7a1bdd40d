/*
 * Exception for bill validator errors that carries only a message.
 */
using System;

namespace Sydatra.Hardware.BillValidator
{
    /// <summary>
    /// Ошибка купюроприёмника
    /// </summary>
    public class BillValidatorException : Exception
    {
        public BillValidatorException(string message) : base(message) { }
    }
}

/*
 * Byte-level serial channel that ISerialTransportFactory.Create builds from
 * ISerialPortTransportSettings. Read returns how many bytes were placed in the caller's buffer,
 * and the owner disposes the transport when done.
 */
using Sydatra;
using System;

namespace Sydatra.Hardware.SerialPort
{
    /// <summary>
    /// Транспорт последовательного порта
    /// </summary>
    public interface ISerialPortTransport : IDisposable, INotificator
    {        
        /// <summary>
        /// Читает буфер
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns>Количество байт</returns>          
        int Read(byte[] buffer);
        /// <summary>
        /// Пишет в порт
        /// </summary>
        /// <param name="buffer"></param>        
        void Write(byte[] buffer);
        void Discard();
    }
}

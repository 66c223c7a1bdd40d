using System.IO.Ports;

namespace Sydatra.Hardware.SerialPort
{
    /// <summary>
    /// Параметры соединения с устройством через последовательный порт
    /// </summary>
    public interface ISerialPortTransportSettings : ISettings
    {
        /// <summary>
        /// Имя порта
        /// </summary>
        string PortName { get; }

        /// <summary>
        /// Скорость порта (Baud)
        /// </summary>
        int BaudRate { get; }

        /// <summary>
        /// Количество бит на пакет (Data length)
        /// </summary>
        int DataBits { get; }

        /// <summary>
        /// End bits
        /// </summary>
        StopBits StopBits { get; }

        /// <summary>
        /// Parity
        /// </summary>
        Parity Parity { get; }

        /// <summary>
        /// Handshake
        /// </summary>
        Handshake Handshake { get; }

        /// <summary>
        /// Таймаут
        /// </summary>
        int TimeOut { get; }

        /// <summary>
        /// DTR Enable
        /// </summary>
        bool DtrEnable { get; }

        /// <summary>
        /// RTS Enable
        /// </summary>
        bool RtsEnable { get; }
    }
}

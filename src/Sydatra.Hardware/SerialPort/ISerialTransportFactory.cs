namespace Sydatra.Hardware.SerialPort
{
    /// <summary>
    /// Фабрика для создания транспорта серийного порта
    /// </summary>
    public interface ISerialTransportFactory
    {
        /// <summary>
        /// Создаёт транспорт для серийного порта
        /// </summary>
        ISerialPortTransport Create(ISerialPortTransportSettings settings);
    }
}

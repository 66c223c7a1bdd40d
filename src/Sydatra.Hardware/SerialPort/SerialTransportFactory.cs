/*
 * Factory that creates a new System.IO.Ports-based SerialTransport on each call.
 */
namespace Sydatra.Hardware.SerialPort;

public sealed class SerialTransportFactory : ISerialTransportFactory
{
    public ISerialPortTransport Create(ISerialPortTransportSettings settings)
    {
        return new SerialTransport(settings);
    }
}

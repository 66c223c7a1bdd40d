/*
 * Factory that builds a new RJCP-based SerialPortStreamTransport for each settings object passed
 * in.
 */
namespace Sydatra.Hardware.SerialPort;

public sealed class SerialPortStreamTransportFactory : ISerialTransportFactory
{
    public ISerialPortTransport Create(ISerialPortTransportSettings settings)
    {
        return new SerialPortStreamTransport(settings);
    }
}

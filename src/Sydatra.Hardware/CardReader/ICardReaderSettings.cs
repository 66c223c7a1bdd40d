/*
 * Card reader configuration: the reader kind, EPC and UID extraction options, plus serial port
 * parameters inherited from ISerialPortTransportSettings.
 */
using Sydatra.Hardware.SerialPort;

namespace Sydatra.Hardware.CardReader
{
    public interface ICardReaderSettings : ISettings, ISerialPortTransportSettings
    {
        CardReaderType CardReaderType { get; }

        string RfidReaderName { get; }
        bool OnlyEpc { get; }
        IUidExtractSettings UidExtractSettings { get; }
    }
}

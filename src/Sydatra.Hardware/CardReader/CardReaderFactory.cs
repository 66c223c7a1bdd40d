/*
 * Builds a card reader from settings according to CardReaderType. The UHF and serial-port readers
 * get a transport from the injected transport factory, and the UHF reader also gets the logger
 * factory. The base Create calls CanCreate first, so only the four listed types reach
 * CreateInternal.
 */
using Microsoft.Extensions.Logging;
using Sydatra.Hardware.SerialPort;

namespace Sydatra.Hardware.CardReader;

/// <summary>
/// Создаёт считыватели карт по типу из настроек; последовательный порт - через фабрику транспорта
/// </summary>
public class CardReaderFactory : HardwareFactoryBase<ICardReaderSettings, ICardReader>, ICardReaderFactory
{
    private readonly ISerialTransportFactory _serialTransportFactory;
    private readonly ILoggerFactory _loggerFactory;

    public CardReaderFactory(ISerialTransportFactory serialTransportFactory, ILoggerFactory loggerFactory)
    {
        _serialTransportFactory = serialTransportFactory;
        _loggerFactory = loggerFactory;
    }

    public override bool CanCreate(ICardReaderSettings settings)
    {
        return settings.CardReaderType switch
        {
            CardReaderType.Winscard => true,
            CardReaderType.Uhf => true,
            CardReaderType.CFRU5102 => true,
            CardReaderType.SerialPort => true,
            _ => false
        };
    }

    protected override ICardReader CreateInternal(ICardReaderSettings settings)
    {
        // The default arm serves SerialPort; other types are stopped by CanCreate before Create
        // calls this method.
        return settings.CardReaderType switch
        {
            CardReaderType.Winscard => new WinscardCardReader(settings.RfidReaderName),
            CardReaderType.Uhf => new UhfRRU9816Reader(settings, _serialTransportFactory.Create(settings), _loggerFactory),
            CardReaderType.CFRU5102 => new CFRU5102Reader(settings),
            _ => new SerialPortCardReader(_serialTransportFactory.Create(settings), settings)
        };
    }
}

/*
 * Card reader kinds. Virtual is set to -1, so ProxReader takes 0 and is the default value.
 */
namespace Sydatra.Hardware.CardReader
{
    public enum CardReaderType
    {
        Virtual = -1,
        ProxReader,
        Winscard,
        Keyboard,
        Uhf,
        Aqsi,
        CFRU5102,
        SerialPort,
        Urovo
    }
}

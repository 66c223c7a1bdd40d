/*
 * Settings holder shared by the dispenser tests: each test sets the type and port number, which
 * matches the COM number of its device stub, and the baud rate defaults to 9600.
 */
using Sydatra.Hardware.CardDispenser;
using Sydatra.Hardware.CardReader;

namespace Sydatra.Hardware.Tests.CardDispenser
{
    internal sealed class DispenserSettings : ICardDispenserSettings
    {
        public CardDispenserType Type { get; set; }
        public int PortNumber { get; set; }
        public int BaudRate { get; set; } = 9600;
        public bool HasCardReader { get; set; }
        public IUidExtractSettings UidExtractSettings { get; set; }
        public string LogPath { get; set; }
        public ICardReaderSettings CardReader { get; set; }
        public bool UseAsCardReader { get; set; }
    }
}

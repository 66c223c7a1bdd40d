/*
 * Plain settings objects that the card reader tests fill in and hand to readers, transports and
 * factories. The defaults give 57600 baud, 8 data bits, one stop bit, no parity, no handshake and
 * TimeOut 1000, so tests set only the port, the reader type or the field under test.
 */
using System.IO.Ports;
using Sydatra.Hardware.CardReader;

namespace Sydatra.Hardware.Tests.CardReader
{
    internal sealed class ReaderSettings : ICardReaderSettings
    {
        public CardReaderType CardReaderType { get; set; }
        public string RfidReaderName { get; set; }
        /// <summary>
        /// True by default, so readers built without setting it return the Epc.
        /// </summary>
        public bool OnlyEpc { get; set; } = true;
        public IUidExtractSettings UidExtractSettings { get; set; }
        public string PortName { get; set; }
        public int BaudRate { get; set; } = 57600;
        public int DataBits { get; set; } = 8;
        public StopBits StopBits { get; set; } = StopBits.One;
        public Parity Parity { get; set; } = Parity.None;
        public Handshake Handshake { get; set; } = Handshake.None;
        public int TimeOut { get; set; } = 1000;
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }
    }

    /// <summary>
    /// Public because the public theory CardHelperExtractsUidPerSettings takes it as a parameter,
    /// and C# does not allow a less accessible parameter type there.
    /// </summary>
    public sealed class UidSettings : IUidExtractSettings
    {
        public bool AsciiData { get; set; }
        public byte? StartByte { get; set; }
        public byte? EndByte { get; set; }
        public int Offset { get; set; }
        public int Length { get; set; }
        public bool ReverseBytes { get; set; }
    }
}

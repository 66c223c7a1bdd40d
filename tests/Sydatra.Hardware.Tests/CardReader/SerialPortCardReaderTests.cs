using Sydatra.Hardware.CardReader;
using Sydatra.Hardware.SerialPort;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.CardReader
{
    public class SerialPortCardReaderTests
    {
        // The raw reader sends STX, the number in ASCII hex, CR LF, ETX.
        private static readonly UidSettings Framed = new UidSettings { AsciiData = true, StartByte = 0x02, EndByte = 0x03 };

        private static SerialPortCardReader Reader()
        {
            var settings = new ReaderSettings { CardReaderType = CardReaderType.SerialPort, PortName = "COM33", UidExtractSettings = Framed };
            return new SerialPortCardReader(new SerialTransport(settings), settings);
        }

        [Fact]
        public async Task SelectCardReturnsUidFromReaderBytesOrCardNotFound()
        {
            using var device = new RawCardReaderDevice("COM33");
            using var reader = Reader();
            var e = Assert.Throws<CardReaderException>(() => reader.SelectCard(false));
            Assert.Contains(e.ErrorDescriptor, d => d.Error == Error.CardNotFound);

            var selecting = reader.SelectCardAsync(1100, CancellationToken.None, false);
            await Task.Delay(300);
            device.Present(new byte[] { 0x0A, 0x1B, 0x2C, 0x3D });
            Assert.Equal("0A1B2C3D", await selecting);
        }

        public static IEnumerable<object[]> Extractions => new[]
        {
            // binary: number bytes after a 1-byte header, reversed
            new object[] { new UidSettings { Offset = 1, Length = 4, ReverseBytes = true }, new byte[] { 0x10, 0x01, 0x02, 0x03, 0x04 }, "04030201", 5 },
            // binary: fewer bytes than Length so far: wait for more
            new object[] { new UidSettings { Length = 4 }, new byte[] { 0x01, 0x02 }, null, 2 },
            // text: noise before STX is dropped
            new object[] { Framed, new byte[] { 0xFF, 0x02, 0x41, 0x42, 0x03 }, "AB", 4 },
            // text: a frame with no number is dropped
            new object[] { Framed, new byte[] { 0x02, 0x0D, 0x0A, 0x03, 0x02, 0x31 }, null, 2 },
        };

        [Theory]
        [MemberData(nameof(Extractions))]
        public void CardHelperExtractsUidPerSettings(UidSettings settings, byte[] bytes, string expected, int left)
        {
            var data = bytes.ToList();
            Assert.Equal(expected, CardHelper.TryGetCardUid(data, settings).Uid);
            Assert.Equal(left, data.Count);
        }
    }
}

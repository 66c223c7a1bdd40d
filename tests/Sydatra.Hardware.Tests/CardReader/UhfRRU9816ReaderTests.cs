/*
 * Runs UhfRRU9816Reader over a SerialTransport on COM32 against an Rru9816Device. The device holds
 * the tags put into it and counts the frames it rejected in BadFrames. Tests build the device
 * first, then the reader, and check reading the Epc or Tid, halting, polling and the missing-tag
 * error. The last theory checks the Crc class on its own.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Sydatra.Hardware.CardReader;
using Sydatra.Hardware.CRC;
using Sydatra.Hardware.SerialPort;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.CardReader
{
    // One RRU9816 stand-in at a time on COM32: these tests run one after another.
    public class UhfRRU9816ReaderTests
    {
        private static readonly byte[] Epc = { 0xE2, 0x00, 0x00, 0x17, 0x22, 0x0A, 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB };
        private static readonly byte[] Tid = { 0xE2, 0x80, 0x11, 0x05, 0x20, 0x00, 0x74, 0x1F };
        /// <summary>
        /// Uppercase hex of Epc with no separators, which SelectCard returns when OnlyEpc is true.
        /// </summary>
        private const string EpcHex = "E2000017220A0123456789AB";

        private static UhfRRU9816Reader Reader(bool onlyEpc = true)
        {
            var settings = new ReaderSettings { CardReaderType = CardReaderType.Uhf, PortName = "COM32", OnlyEpc = onlyEpc };
            return new UhfRRU9816Reader(settings, new SerialTransport(settings), NullLoggerFactory.Instance);
        }

        [Fact]
        public void SelectCardReadsEpcOrTidWithValidCrcOnEveryFrame()
        {
            using var device = new Rru9816Device("COM32");
            device.PutTag(Epc, Tid);
            using (var reader = Reader())
                Assert.Equal(EpcHex, reader.SelectCard(false));
            using (var reader = Reader(onlyEpc: false))
                Assert.Equal("E28011052000741F", reader.SelectCard(false));
            // Zero BadFrames means every frame sent by both readers passed the device's check.
            Assert.Equal(0, device.BadFrames);
        }

        [Fact]
        public void HaltedTagIsSkippedUnlessAskedFor()
        {
            using var device = new Rru9816Device("COM32");
            device.PutTag(Epc, Tid);
            using var reader = Reader();
            // After Halt, the same tag makes SelectCard(false) return null instead of throwing,
            // while passing true reads it anyway.
            reader.Halt();
            Assert.Null(reader.SelectCard(false));
            Assert.Equal(EpcHex, reader.SelectCard(true));
        }

        [Fact]
        public async Task SelectCardAsyncPollsUntilTagComes()
        {
            using var device = new Rru9816Device("COM32");
            using var reader = Reader(onlyEpc: false);
            var selecting = reader.SelectCardAsync(50, CancellationToken.None, false);
            // Half a second with no tag must leave the poll running. The tag is then added, and
            // the task ends with the Tid hex because OnlyEpc is false.
            await Task.Delay(500);
            Assert.False(selecting.IsCompleted);

            device.PutTag(Epc, Tid);
            Assert.Equal("E28011052000741F", await selecting);
            Assert.Equal(0, device.BadFrames);
        }

        [Fact]
        public void NoTagGivesCardNotFound()
        {
            using var device = new Rru9816Device("COM32");
            using var reader = Reader();
            var e = Assert.Throws<CardReaderException>(() => reader.SelectCard(false));
            Assert.Contains(e.ErrorDescriptor, d => d.Error == Error.CardNotFound);
        }

        [Theory]
        [InlineData(CrcAlgorithm.Crc16Kermit, 0x0000, 0x2189)]
        [InlineData(CrcAlgorithm.Crc16Kermit, 0xFFFF, 0x6F91)]
        [InlineData(CrcAlgorithm.Crc16Mcrf4Xx, 0xFFFF, 0x6F91)]
        public void CrcStartsFromGivenInit(CrcAlgorithm algorithm, ulong init, ulong expected)
        {
            var data = System.Text.Encoding.ASCII.GetBytes("123456789");
            // Kermit started from 0x0000 gives 0x2189. Passed 0xFFFF, it gives 0x6F91, the same as
            // MCRF4XX from 0xFFFF, so the init argument decides the starting value.
            Assert.Equal(expected, new Crc(CrcStdParams.StandartParameters[algorithm]).ComputeCrc(init, data, 0, data.Length));
        }
    }
}

/*
 * Checks CFRU5102Reader against the ReaderB library's StaticClassReaderB. Its static Answers flag
 * decides whether the reader gets replies, and its static Field list decides which tag the reader
 * sees. Every test first sets that shared state through Field, then builds a reader on COM35 and
 * calls SelectCard or SelectCardAsync. Because the state is static and carries from test to test,
 * each test resets it before use.
 */
using ReaderB;
using Sydatra.Hardware.CardReader;
using Xunit;

namespace Sydatra.Hardware.Tests.CardReader
{
    // The ReaderB stand-in keeps its field in static state: these tests run one after another.
    public class CFRU5102ReaderTests
    {
        /// <summary>
        /// Expected results are these bytes as uppercase hex with no separators, so Epc comes back
        /// as E2000017220A0123456789AB.
        /// </summary>
        private static readonly byte[] Epc = { 0xE2, 0x00, 0x00, 0x17, 0x22, 0x0A, 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB };
        private static readonly byte[] Tid = { 0xE2, 0x80, 0x11, 0x05, 0x20, 0x00, 0x74, 0x1F };

        private static CFRU5102Reader Reader(bool onlyEpc = true) =>
            new CFRU5102Reader(new ReaderSettings { PortName = "COM35", OnlyEpc = onlyEpc });

        /// <summary>
        /// Sets Answers back to true as well, so a test that turned replies off has no effect on
        /// the next one. The list is changed under a lock on itself because in the async test it
        /// changes while the reader is polling.
        /// </summary>
        private static void Field(bool withTag)
        {
            StaticClassReaderB.Answers = true;
            lock (StaticClassReaderB.Field)
            {
                StaticClassReaderB.Field.Clear();
                if (withTag)
                    StaticClassReaderB.Field.Add(new StaticClassReaderB.Tag(Epc, Tid));
            }
        }

        [Fact]
        public void SelectCardReturnsEpcOrTidOfTagInField()
        {
            Field(true);
            using (var reader = Reader())
                Assert.Equal("E2000017220A0123456789AB", reader.SelectCard(false));
            // With OnlyEpc false, the same tag yields its Tid hex instead of the Epc.
            using (var reader = Reader(onlyEpc: false))
                Assert.Equal("E28011052000741F", reader.SelectCard(false));
        }

        [Fact]
        public void NoTagGivesCardNotFound()
        {
            Field(false);
            using var reader = Reader();
            var e = Assert.Throws<CardReaderException>(() => reader.SelectCard(false));
            Assert.Contains(e.ErrorDescriptor, d => d.Error == Error.CardNotFound);
        }

        [Fact]
        public void ReaderRecoversAfterCommunicationError()
        {
            Field(true);
            StaticClassReaderB.Answers = false;
            using var reader = Reader();
            Assert.Throws<CardReaderException>(() => reader.SelectCard(false));

            // The same reader instance is reused, showing that the failed exchange leaves it able
            // to read again.
            StaticClassReaderB.Answers = true;
            Assert.Equal("E2000017220A0123456789AB", reader.SelectCard(false));
        }

        [Fact]
        public async Task SelectCardAsyncPollsUntilTagComes()
        {
            Field(false);
            using var reader = Reader();
            // Polls every 50 ms. After 300 ms with an empty field the task must still be running;
            // placing the tag then lets it finish with the Epc hex.
            var selecting = reader.SelectCardAsync(50, CancellationToken.None, false);
            await Task.Delay(300);
            Assert.False(selecting.IsCompleted);

            Field(true);
            Assert.Equal("E2000017220A0123456789AB", await selecting);
        }
    }
}

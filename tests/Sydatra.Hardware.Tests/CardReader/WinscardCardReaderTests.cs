/*
 * Checks WinscardCardReader against a winscard layer that takes its reader name and card from the
 * file winscard.reader in the working directory. Each test rewrites that file through Reader
 * before acting, so the tests share the file and cannot overlap. A blank UID line means the reader
 * has no card.
 */
using System.IO;
using Sydatra.Hardware.CardReader;
using Xunit;

namespace Sydatra.Hardware.Tests.CardReader
{
    // The winscard stand-in reads its reader and card from ./winscard.reader: these tests run one after another.
    public class WinscardCardReaderTests
    {
        private const string ReaderName = "ACS ACR122U PICC Interface 0";

        /// <summary>
        /// Writes the reader name on the first line and the UID on the second; the default empty
        /// UID leaves the reader without a card.
        /// </summary>
        private static void Reader(string name, string uid = "") => File.WriteAllText("winscard.reader", name + "\n" + uid + "\n");

        [Fact]
        public async Task SelectCardReturnsUidAndSelectCardAsyncWaitsForCard()
        {
            Reader(ReaderName, "04A1B2C3D4E5F6");
            using var reader = new WinscardCardReader(ReaderName);
            Assert.Equal("04A1B2C3D4E5F6", reader.SelectCard(false));

            Reader(ReaderName);
            var selecting = reader.SelectCardAsync(50, CancellationToken.None, false);
            await Task.Delay(300);
            Assert.False(selecting.IsCompleted);

            Reader(ReaderName, "8899AABB");
            Assert.Equal("8899AABB", await selecting);
        }

        [Fact]
        public async Task HaltedCardIsReadAgainOnlyAfterItLeaves()
        {
            Reader(ReaderName, "8899AABB");
            // Built without a name, it still reads the card from the reader listed in the file.
            using var reader = new WinscardCardReader();
            reader.Halt();
            Assert.Equal("8899AABB", reader.SelectCard(true));
            // After Halt, the card is still returned when asked with true, but asking with false
            // for the same card raises IdsMissmatch.
            var e = Assert.Throws<CardReaderException>(() => reader.SelectCard(false));
            Assert.Contains(e.ErrorDescriptor, d => d.Error == Error.IdsMissmatch);

            // Removing the card and then putting it back lets the poll return it again.
            Reader(ReaderName);
            var selecting = reader.SelectCardAsync(50, CancellationToken.None, false);
            await Task.Delay(300);
            Reader(ReaderName, "8899AABB");
            Assert.Equal("8899AABB", await selecting);
        }

        [Fact]
        public void NoReaderOrWrongNameGivesNotFound()
        {
            // An empty name line means no reader at all, which gives NotFound with the
            // ReadersNotFound text.
            Reader("");
            using (var reader = new WinscardCardReader())
            {
                var e = Assert.Throws<CardReaderException>(() => reader.SelectCard(false));
                Assert.Contains(e.ErrorDescriptor, d => d.Error == Error.NotFound);
                Assert.Equal(Properties.Resources.ReadersNotFound, e.Message);
            }

            Reader(ReaderName, "8899AABB");
            using (var reader = new WinscardCardReader("Other reader"))
            {
                var e = Assert.Throws<CardReaderException>(() => reader.SelectCard(false));
                // When the requested name is absent, the message names the reader that is present.
                Assert.Contains(ReaderName, e.Message);
            }
        }
    }
}

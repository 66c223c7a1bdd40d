/*
 * Tests the CRT dispenser against a device stub on COM20, with an RF reader double that reads
 * whatever card the stub holds at its reading position. The dispenser must bin cards the reader
 * gives no UID for, and stop when the reader itself fails. It resends commands the device refuses
 * up to a limit, reports stacker and error states, and, when used as a card reader, takes in a
 * customer's card and gives it back. Each test gets a new instance, so changing _settings affects
 * only that test.
 */
using System.Reactive.Linq;
using Sydatra.Hardware.CardDispenser;
using Sydatra.Hardware.CardReader;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.CardDispenser
{
    public class CrtCardDispenserTests : IDisposable
    {
        private readonly CrtDevice _crt = new CrtDevice("COM20");
        private readonly DispenserSettings _settings = new DispenserSettings { Type = CardDispenserType.Crt, PortNumber = 20, HasCardReader = true };

        /// <summary>The RF reader fitted at the dispenser's reading position.</summary>
        private sealed class AttachedReader : HardwareBase, ICardReader
        {
            /// <summary>
            /// SelectCard returns the UID of the card the stub holds at the reader, or throws an
            /// IOException when Faulty; the other members do nothing.
            /// </summary>
            private readonly CrtDevice _crt;
            public AttachedReader(CrtDevice crt) => _crt = crt;
            public bool Faulty { get; set; }
            public string SelectCard(bool readHaltedCard) => Faulty ? throw new IOException("The reader does not answer") : _crt.CardAtReader;
            public Task<string> SelectCardAsync(int poolingTime, CancellationToken cancellationToken, bool readHaltedCard) => throw new NotSupportedException();
            public void Authorization(KeyType key, byte sectorNumber, byte keyNumber) { }
            public void WriteData(byte blockNumber, byte[] data) { }
            public byte[] ReadData(byte blockNumber) => null;
            public void AddKey(byte number, byte[] key) { }
            public void Beep(BeepType beep) { }
            public void Halt() { }
            public bool ReadWriteSupported => false;
        }

        public void Dispose() => _crt.Dispose();

        [Fact]
        public void OutCardRejectsUnreadableCardAndGivesOutReadOne()
        {
            // The first card has no UID, so the dispenser bins it and gives out the second.
            _crt.Load(null, "A1B2C3D4");
            using var dispenser = new CrtCardDispenser(_settings, new AttachedReader(_crt));
            var cards = new List<string>();
            var discarded = 0;
            dispenser.Cards.Subscribe(cards.Add);
            dispenser.DiscardedCards.Subscribe(n => discarded += n);

            Assert.Equal("A1B2C3D4", dispenser.OutCard());

            Assert.Equal(new[] { "A1B2C3D4" }, cards);
            Assert.Equal(1, discarded);
            Assert.Equal(1, _crt.Bin);
            Assert.Equal("A1B2C3D4", _crt.TakeCard());
        }

        [Fact]
        public void OutCardStopsRejectingCardsWhenReaderFails()
        {
            _crt.Load("A1B2C3D4", "A1B2C3D5", "A1B2C3D6", "A1B2C3D7", "A1B2C3D8");
            // With five cards loaded and a reader that always fails, OutCard must throw instead of
            // binning card after card until the stacker is empty.
            using var dispenser = new CrtCardDispenser(_settings, new AttachedReader(_crt) { Faulty = true });

            Assert.Throws<CardDispenserException>(() => dispenser.OutCard());
            Assert.NotEmpty(_crt.Stacker);
        }

        [Fact]
        public void OutCardCarriesOutCommandAcknowledgedOnFourthSend()
        {
            _crt.Load("A1B2C3D4");
            // The stub refuses the first three DC commands, so the fourth send is the first one
            // acknowledged.
            _crt.Refuse("DC", 3);
            using var dispenser = new CrtCardDispenser(_settings, null);

            Assert.Null(dispenser.OutCard());
            // The longer wait allows for the three refused sends before the card reaches the exit.
            Assert.Equal("A1B2C3D4", _crt.TakeCard(2000));
        }

        [Fact]
        public void OutCardFailsWhenDeviceRefusesCommand()
        {
            _crt.Load("A1B2C3D4");
            // Four refusals are more than the dispenser retries, so OutCard fails and the card
            // stays in the stacker.
            _crt.Refuse("DC", 4);
            using var dispenser = new CrtCardDispenser(_settings, null);

            Assert.Throws<CardDispenserException>(() => dispenser.OutCard());
            Assert.Single(_crt.Stacker);
        }

        [Fact]
        public void WithoutCardReaderOutCardGivesCardAndFailsWhenEmpty()
        {
            _crt.Load("A1B2C3D4");
            // With a null reader OutCard returns null instead of a UID; Beep and Dispose must
            // still work without one.
            var dispenser = new CrtCardDispenser(_settings, null);

            Assert.Null(dispenser.OutCard());
            Assert.Equal("A1B2C3D4", _crt.TakeCard());
            Assert.Throws<CardDispenserException>(() => dispenser.OutCard());
            dispenser.Beep(BeepType.Single);
            dispenser.Dispose();
        }

        [Fact]
        public void GetStatusReportsCardsEmptyAndErrorAndResetBinsLeftCard()
        {
            using var dispenser = new CrtCardDispenser(_settings, new AttachedReader(_crt));
            Assert.Equal(CardDispenserStatus.Empty, dispenser.GetStatus());

            _crt.Load("A1B2C3D4", "0A0B0C0D");
            Assert.Equal(CardDispenserStatus.Ready, dispenser.GetStatus());
            dispenser.OutCard();
            // OutCard leaves the card at the exit, and Reset moves it to the bin.
            dispenser.Reset();
            Assert.Equal(1, _crt.Bin);
            Assert.Equal(CrtDevice.Position.None, _crt.CardPosition);

            _crt.Jammed = true;
            // A jam here shows as the plain Error status.
            Assert.Equal(CardDispenserStatus.Error, dispenser.GetStatus());
        }

        [Fact]
        public async Task SelectCardAsyncTakesCustomersCardReadsAndReturnsIt()
        {
            _settings.UseAsCardReader = true;
            ICardReader reader = new CrtCardDispenser(_settings, new AttachedReader(_crt));

            // The card is put in after selection has started, so the dispenser has to find it by
            // polling every 50 ms.
            var selecting = reader.SelectCardAsync(50, CancellationToken.None, false);
            _crt.InsertCard("11223344");
            // The inserted card is given back through the exit, and the read UID is the task's
            // result.
            Assert.Equal("11223344", _crt.TakeCard());

            Assert.Equal("11223344", await selecting);
            // A customer's card is returned, never binned.
            Assert.Equal(0, _crt.Bin);
            reader.Dispose();
        }
    }
}

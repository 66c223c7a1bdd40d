/*
 * Tests the CRT-571 dispenser against a device stub on COM21 that serves the loaded cards. Each
 * test gets a fresh stub and dispenser from xUnit. The dispenser must send a card without a UID to
 * the bin and report it as discarded. It must also clear a card left in the exit on Reset and map
 * the stub's stacker and bin counts to statuses.
 */
using Sydatra.Hardware.CardDispenser;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.CardDispenser
{
    public class Crt571CardDispenserTests : IDisposable
    {
        private readonly Crt571Device _crt = new Crt571Device("COM21");
        private readonly Crt571CardDispenser _dispenser = new Crt571CardDispenser(
            new DispenserSettings { Type = CardDispenserType.Crt571, PortNumber = 21 });

        public void Dispose()
        {
            _dispenser.Dispose();
            _crt.Dispose();
        }

        [Fact]
        public void OutCardReturnsRfUidAndBinsCardWithoutOne()
        {
            // The first card has no UID, so it goes to the bin and the next card's UID is
            // returned.
            _crt.Load(null, "A1B2C3D4", "04A1B2C3D4E5F6");
            var cards = new List<string>();
            var discarded = 0;
            _dispenser.Cards.Subscribe(cards.Add);
            _dispenser.DiscardedCards.Subscribe(n => discarded += n);

            Assert.Equal("A1B2C3D4", _dispenser.OutCard());
            // The card is taken from the exit before the next OutCard, so the exit is clear again.
            Assert.Equal("A1B2C3D4", _crt.TakeCard());
            Assert.Equal("04A1B2C3D4E5F6", _dispenser.OutCard());

            Assert.Equal(new[] { "A1B2C3D4", "04A1B2C3D4E5F6" }, cards);
            Assert.Equal(1, discarded);
            Assert.Equal(1, _crt.Bin);
        }

        [Fact]
        public void ResetBinsCardLeftAndGetStatusTellsBinFull()
        {
            _crt.Load(Enumerable.Repeat("A1B2C3D4", 10).ToArray());
            _dispenser.OutCard();

            _dispenser.Reset();
            Assert.Equal(Crt571Device.Position.None, _crt.CardPosition);
            Assert.Equal(1, _crt.Bin);
            Assert.Equal(CardDispenserStatus.Ready, _dispenser.GetStatus());

            // With one card already binned, a capacity of one makes the bin full.
            _crt.BinCapacity = 1;
            Assert.Equal(CardDispenserStatus.DiscardBinFull, _dispenser.GetStatus());
        }

        [Fact]
        public void GetStatusFailsWhenNoDeviceAnswers()
        {
            // The stub on COM22 is opened only as a port; nothing answers commands on it.
            using var line = new PtyDevice("COM22");
            using var dispenser = new Crt571CardDispenser(new DispenserSettings { Type = CardDispenserType.Crt571, PortNumber = 22 });

            var status = Task.Run(() => dispenser.GetStatus());
            // The ten-second delay only guards against a hang: GetStatus must end by itself with a
            // CardDispenserException.
            Assert.Same(status, Task.WhenAny(status, Task.Delay(10000)).Result);
            Assert.IsType<CardDispenserException>(status.Exception?.InnerException);
        }

        [Fact]
        public void OutCardFailsOnEmptyStackerAndServesLowOne()
        {
            Assert.Equal(CardDispenserStatus.Empty, _dispenser.GetStatus());
            Assert.Throws<CardDispenserException>(() => _dispenser.OutCard());

            // Three cards count as a low stacker, yet a card can still be given out.
            _crt.Load("A1B2C3D4", "A1B2C3D5", "A1B2C3D6");
            Assert.Equal(CardDispenserStatus.CardLowLevel, _dispenser.GetStatus());
            Assert.Equal("A1B2C3D4", _dispenser.OutCard());
        }
    }
}

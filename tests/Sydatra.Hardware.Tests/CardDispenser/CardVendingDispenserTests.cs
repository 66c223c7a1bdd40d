/*
 * Tests the card vending dispenser against a device stub on COM22; PortNumber 22 selects that
 * port. xUnit makes a new instance for each test, so each test gets a fresh stub and dispenser,
 * and both are disposed afterwards, dispenser first.
 */
using Sydatra.Hardware.CardDispenser;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.CardDispenser
{
    public class CardVendingDispenserTests : IDisposable
    {
        private readonly CardVendingDevice _cvd = new CardVendingDevice("COM22");
        private readonly CardVendingDispenser _dispenser = new CardVendingDispenser(
            new DispenserSettings { Type = CardDispenserType.CardVending, PortNumber = 22 });

        public void Dispose()
        {
            _dispenser.Dispose();
            _cvd.Dispose();
        }

        [Fact]
        public void OutCardGivesCardUntilEmpty()
        {
            // The cast picks the string overload: one card that carries no UID.
            _cvd.Load((string)null);
            var cards = 0;
            _dispenser.Cards.Subscribe(_ => cards++);
            Assert.Equal(CardDispenserStatus.Ready, _dispenser.GetStatus());

            Assert.Null(_dispenser.OutCard());

            Assert.Equal(1, cards);
            // The card left the stacker, so the next status is Empty and a further OutCard throws.
            Assert.Empty(_cvd.Stacker);
            Assert.Equal(CardDispenserStatus.Empty, _dispenser.GetStatus());
            Assert.Throws<CardDispenserException>(() => _dispenser.OutCard());
        }

        [Fact]
        public void JamShowsInStatusAndFailsReset()
        {
            _cvd.Load((string)null);
            _dispenser.Reset();

            // A jam set after Reset shows in the next status, and Reset then fails.
            _cvd.Jammed = true;

            Assert.Equal(CardDispenserStatus.ErrorJam, _dispenser.GetStatus());
            Assert.Throws<CardDispenserException>(() => _dispenser.Reset());
        }
    }
}

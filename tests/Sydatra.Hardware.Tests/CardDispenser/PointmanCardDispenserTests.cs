using Sydatra.Hardware.CardDispenser;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.CardDispenser
{
    public class PointmanCardDispenserTests
    {
        [Fact]
        public void OutCardReadsUidOnModuleNamedInIniAndGivesCardOut()
        {
            // The dispenser reads its RF module number from this file in the working directory, so
            // it is written before the dispenser is created and deleted afterwards.
            File.WriteAllText("TP7900.ini", "[TP7900]\nRF_Module = 2\n");
            try
            {
                // PointmanDevice holds its state in static members, so each test loads the cards
                // it needs: here two cards, the first with the UID bytes A1 B2 C3 D4.
                PointmanDevice.Load(2, 0xA1, 0xB2, 0xC3, 0xD4);
                using var dispenser = new PointmanCardDispenser(new DispenserSettings { Type = CardDispenserType.Pointman, PortNumber = 3 });
                var cards = new List<string>();
                dispenser.Cards.Subscribe(cards.Add);

                // The UID is read on the module named in the file, and its bytes are joined as
                // hexadecimal into the returned string.
                Assert.Equal("A1B2C3D4", dispenser.OutCard());

                Assert.Equal(new[] { "A1B2C3D4" }, cards);
                // The test checks the state the stub holds once the card is out.
                Assert.Equal((1, 0, PointmanDevice.None), PointmanDevice.State);
            }
            finally
            {
                File.Delete("TP7900.ini");
            }
        }

        [Fact]
        public void OutCardFailsWhenCardWithoutChipCannotBeEjected()
        {
            File.WriteAllText("TP7900.ini", "[TP7900]\nRF_Module = 1\n");
            PointmanDevice.Load(2);
            PointmanDevice.Jam(true);
            using var dispenser = new PointmanCardDispenser(new DispenserSettings { Type = CardDispenserType.Pointman, PortNumber = 3 });
            // OutCard runs on a task so that a jam which blocks it fails the test after five
            // seconds instead of hanging.
            var outCard = Task.Run(() => dispenser.OutCard());
            try
            {
                Assert.Same(outCard, Task.WhenAny(outCard, Task.Delay(5000)).Result);
                Assert.IsType<CardDispenserException>(outCard.Exception?.InnerException);
            }
            finally
            {
                // The jam is cleared and the task awaited before the file is deleted, so later
                // tests find the stub unjammed and no dispenser still working.
                PointmanDevice.Jam(false);
                ((IAsyncResult)outCard).AsyncWaitHandle.WaitOne(5000);
                File.Delete("TP7900.ini");
            }
        }

        [Fact]
        public void OutCardWithoutRfModuleFailsWhenCardCannotBeEjected()
        {
            File.WriteAllText("TP7900.ini", "[TP7900]\nRF_Module = 9\n");
            try
            {
                PointmanDevice.Load(1);
                PointmanDevice.Jam(true);
                using var dispenser = new PointmanCardDispenser(new DispenserSettings { Type = CardDispenserType.Pointman, PortNumber = 3 });

                // Here the jam makes OutCard throw on the calling thread.
                Assert.Throws<CardDispenserException>(() => dispenser.OutCard());
            }
            finally
            {
                File.Delete("TP7900.ini");
            }
        }

        [Fact]
        public void GetStatusTellsCardsOrEmptyAndResetGoesThrough()
        {
            // No ini file is written in this test; GetStatus follows the count of cards loaded in
            // the stub.
            using var dispenser = new PointmanCardDispenser(new DispenserSettings { Type = CardDispenserType.Pointman, PortNumber = 3 });
            PointmanDevice.Load(1);
            Assert.Equal(CardDispenserStatus.Ready, dispenser.GetStatus());
            dispenser.Reset();

            // With no cards loaded the status turns to Empty.
            PointmanDevice.Load(0);
            Assert.Equal(CardDispenserStatus.Empty, dispenser.GetStatus());
        }
    }
}

/*
 * Checks that the card dispenser factory picks the right dispenser class for each dispenser type.
 * A CRT dispenser with a card reader gets that reader from the card reader factory passed in. The
 * virtual dispenser gives out cards without any port. The factory holds a single card reader
 * factory built on the serial transport with a null logger.
 */
using System.IO.Ports;
using Microsoft.Extensions.Logging.Abstractions;
using Sydatra.Hardware.CardDispenser;
using Sydatra.Hardware.CardReader;
using Sydatra.Hardware.SerialPort;
using Xunit;

namespace Sydatra.Hardware.Tests.CardDispenser
{
    public class CardDispenserFactoryTests
    {
        /// <summary>
        /// A settings holder with no defaults; a test fills in only the reader type and port the
        /// factory needs.
        /// </summary>
        private sealed class ReaderSettings : ICardReaderSettings
        {
            public CardReaderType CardReaderType { get; set; }
            public string RfidReaderName { get; set; }
            public bool OnlyEpc { get; set; }
            public IUidExtractSettings UidExtractSettings { get; set; }
            public string PortName { get; set; }
            public int BaudRate { get; set; }
            public int DataBits { get; set; }
            public StopBits StopBits { get; set; }
            public Parity Parity { get; set; }
            public Handshake Handshake { get; set; }
            public int TimeOut { get; set; }
            public bool DtrEnable { get; set; }
            public bool RtsEnable { get; set; }
        }

        private readonly CardDispenserFactory _factory = new CardDispenserFactory(new ICardReaderFactory[]
        {
            new CardReaderFactory(new SerialTransportFactory(), NullLoggerFactory.Instance)
        });

        [Fact]
        public void EachTypeGivesItsDispenser()
        {
            var expected = new Dictionary<CardDispenserType, Type>
            {
                [CardDispenserType.Virtual] = typeof(VirtualCardDispenser),
                [CardDispenserType.CardVending] = typeof(CardVendingDispenser),
                [CardDispenserType.Pointman] = typeof(PointmanCardDispenser),
                [CardDispenserType.Crt] = typeof(CrtCardDispenser),
                [CardDispenserType.Crt571] = typeof(Crt571CardDispenser),
            };
            foreach (var pair in expected)
            {
                Assert.True(_factory.CanCreate(new DispenserSettings { Type = pair.Key }));
                // No device stub is opened on port 29 here, so creating and disposing each
                // dispenser must not depend on a device answering.
                using var dispenser = _factory.Create(new DispenserSettings { Type = pair.Key, PortNumber = 29 });
                Assert.IsType(pair.Value, dispenser);
            }
        }

        [Fact]
        public void CrtWithCardReaderGetsItFromReaderFactory()
        {
            var settings = new DispenserSettings
            {
                Type = CardDispenserType.Crt,
                HasCardReader = true,
                CardReader = new ReaderSettings { CardReaderType = CardReaderType.CFRU5102, PortName = "COM29" }
            };

            using var dispenser = (CrtCardDispenser)_factory.Create(settings);

            Assert.True(dispenser.HasCardReader);
            // The reader is read from the dispenser's _cardReader field to check which class the
            // reader factory chose.
            Assert.IsType<CFRU5102Reader>(dispenser._cardReader);
        }

        [Fact]
        public void VirtualDispenserGivesOutCardsAndIsReady()
        {
            using var dispenser = _factory.Create(new DispenserSettings { Type = CardDispenserType.Virtual });
            var cards = 0;
            dispenser.Cards.Subscribe(_ => cards++);

            dispenser.Reset();
            Assert.Equal(CardDispenserStatus.Ready, dispenser.GetStatus());
            // The virtual dispenser gives out a card with no UID, returning null, yet still
            // publishes one card.
            Assert.Null(dispenser.OutCard());
            Assert.Equal(1, cards);
        }
    }
}

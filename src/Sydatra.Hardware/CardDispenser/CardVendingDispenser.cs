/*
 * Drives a card dispenser that has no reader, over a serial link with one-byte commands and
 * one-byte replies. GetStatus, OutCard and Reset each open their own port at 8 data bits, even
 * parity and one stop bit. Each then sends 0x01 followed by a command character, reads one reply
 * byte and closes the port, so no connection is held between calls. Each issued card is announced
 * on Cards.
 */
using System.IO.Ports;
using System.Reactive.Subjects;

namespace Sydatra.Hardware.CardDispenser
{
    using SerialPort = System.IO.Ports.SerialPort;
    public sealed class CardVendingDispenser : HardwareBase, ICardDispenser
    {
        private readonly ICardDispenserSettings _dispenserSettings;

        public CardVendingDispenser(ICardDispenserSettings dispenserSettings)
        {
            _dispenserSettings = dispenserSettings;
        }

        /// <summary>
        /// With no reader fitted, OutCard cannot report a card number.
        /// </summary>
        public bool HasCardReader => false;

        private readonly Subject<int> _discardedCards = new Subject<int>();

        private bool _disposed;

        /// <summary>
        /// Base disposal runs first. The _disposed flag then makes sure the subjects are completed
        /// and disposed only once, even if Dispose is called again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing && !_disposed)
            {
                _disposed = true;
                _discardedCards.OnCompleted();
                _cards.OnCompleted();
                _discardedCards.Dispose();
                _cards.Dispose();
            }
        }

        public IObservable<int> DiscardedCards => _discardedCards;

        private readonly Subject<string> _cards = new Subject<string>();
        public IObservable<string> Cards => _cards;

        public CardDispenserStatus GetStatus()
        {
            // With the 30-second timeouts, a silent device blocks the caller that long before
            // SerialPort throws TimeoutException. That exception is not wrapped into
            // CardDispenserException here.
            using (var port = new SerialPort($"COM{_dispenserSettings.PortNumber}", _dispenserSettings.BaudRate, Parity.Even, 8, StopBits.One))
            {
                port.ReadTimeout = 30000;
                port.WriteTimeout = 30000;
                port.Open();
                port.Write(new byte[] { 0x01, (byte)'7' }, 0, 2);
                var response = port.ReadByte();
                port.Close();

                // Reply bytes 0x22 to 0x26 map to the five statuses. Any other byte raises
                // CardDispenserException.
                switch (response)
                {
                    case 0x22:
                        return CardDispenserStatus.Ready;
                    case 0x23:
                        return CardDispenserStatus.Empty;
                    case 0x24:
                        return CardDispenserStatus.ErrorJam;
                    case 0x25:
                        return CardDispenserStatus.ErrorOpen;
                    case 0x26:
                        return CardDispenserStatus.Disabled;
                    default:
                        throw new CardDispenserException(Properties.Resources.GetStatus_UnknowStatus);
                }
            }
        }

        public string OutCard()
        {
            using (var port = new SerialPort($"COM{_dispenserSettings.PortNumber}", _dispenserSettings.BaudRate, Parity.Even, 8, StopBits.One))
            {
                port.ReadTimeout = 30000;
                port.WriteTimeout = 30000;
                port.Open();
                port.Write(new byte[] { 0x01, (byte)'B' }, 0, 2);
                var response = port.ReadByte();
                port.Close();

                // 'K' means the device refused to issue a card. Every byte other than 'K' or 'P'
                // is treated as a link fault.
                if (response == 'K')
                {
                    throw new CardDispenserException(Properties.Resources.OutCard_CardIssueError);
                }

                if (response != 'P')
                {
                    throw new CardDispenserException(Properties.Resources.OutCard_ConnectionError);
                }

                // Cards subscribers get one notification per issued card. It carries null, and the
                // method returns null, because no card number can be read.
                _cards.OnNext(null);

                return null;
            }
        }


        public void Reset()
        {
            using (var port = new SerialPort($"COM{_dispenserSettings.PortNumber}", _dispenserSettings.BaudRate, Parity.Even, 8, StopBits.One))
            {
                port.ReadTimeout = 30000;
                port.WriteTimeout = 30000;
                port.Open();
                port.Write(new byte[] { 0x01, (byte)'@' }, 0, 2);
                var response = port.ReadByte();
                port.Close();

                // Uses the same reply rule as OutCard: 'P' means success and 'K' means a reset
                // failure. Any other byte reuses the OutCard connection-error message.
                if (response == 'K')
                {
                    throw new CardDispenserException(Properties.Resources.Reset_ResetError);
                }

                if (response != 'P')
                {
                    throw new CardDispenserException(Properties.Resources.OutCard_ConnectionError);
                }
            }
        }
    }
}

/*
 * Drives a CFRU-5102 UHF reader through the static ReaderB library. Only card selection does real
 * work; the key, authorization, beep, halt, read and write members are empty or return nothing.
 * Each selection opens the COM port, runs an inventory and closes the port again in a finally
 * block, so no port handle stays open between calls. A tag returned within the last five seconds
 * is suppressed unless the caller asks for halted cards, so a tag left on the antenna gives
 * CardNotFound until that window has passed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sydatra.Hardware.SerialPort;

namespace Sydatra.Hardware.CardReader
{
    /// <summary>
    /// Предоставляет функции для работы с ридером CFRU-5102 
    /// </summary>
    public class CFRU5102Reader : HardwareBase, ICardReader
    {
        /// <summary>
        /// Hex EPC of the last returned tag. Together with _lastReading it forms the five-second
        /// repeat filter in SelectCardInternal.
        /// </summary>
        private string? _haltedCard;
        private DateTime _lastReading;
        /// <summary>
        /// Recomputed from settings on every access, so an unsupported baud rate surfaces as an
        /// ArgumentException when OpenPort runs, not in the constructor.
        /// </summary>
        private byte _fBaud => MapBaudRate(_settings.BaudRate);
        /// <summary>
        /// Passed by ref to OpenComPort and Inventory_G2, so whatever address the library writes
        /// back is used by later calls.
        /// </summary>
        private byte _fComAdr = 0xFF;
        /// <summary>
        /// Handle filled by OpenComPort, and -1 before the first open. TryClosePort may be called
        /// with it even when opening failed.
        /// </summary>
        private int _portHandle = -1;
        private int _fCmdRet = 30;
        private bool _disposed;
        private readonly ICardReaderSettings _settings;


        public CFRU5102Reader(ICardReaderSettings settings)
        {
            _settings = settings;
        }

        /// <inheritdoc />
        public bool ReadWriteSupported => false;

        /// <inheritdoc />
        public void AddKey(byte number, byte[] key)
        {
        }

        /// <inheritdoc />
        public void Authorization(KeyType key, byte sectorNumber, byte keyNumber)
        {
        }

        /// <inheritdoc />
        public void Beep(BeepType beep)
        {
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The flag makes later Dispose calls skip closing the port; the base implementation is
            // still called every time.
            if (disposing && !_disposed)
            {
                _disposed = true;
                TryClosePort();
            }

            base.Dispose(disposing);
        }

        /// <inheritdoc />
        public void Halt()
        {
        }

        /// <inheritdoc />
        public byte[] ReadData(byte blockNumber)
        {
            return Array.Empty<byte>();
        }

        private void TryClosePort()
        {
            try
            {
                // Failures are swallowed because this runs from finally blocks and Dispose, where
                // a throw would replace the original exception or break disposal.
                ReaderB.StaticClassReaderB.CloseSpecComPort(_portHandle);
            }
            catch
            {
                // ignored
            }
        }

        private void OpenPort()
        {
            _fCmdRet = ReaderB.StaticClassReaderB.OpenComPort(_settings.PortName.GetPortNumber(), ref _fComAdr, _fBaud, ref _portHandle);
            // Only a return code of 0 counts as success. Codes 0x35 and 0x30 close the handle
            // before throwing, and every other non-zero code throws ConnectionError directly.
            if (_fCmdRet != 0 && _fCmdRet != 0x35 && _fCmdRet != 0x30)
            {
                throw new CardReaderException(
                    new[] { new ErrorDescriptor(Error.ConnectionError, Properties.Resources.Uhf_ConnectionError) },
                    Properties.Resources.Uhf_ConnectionError, null);
            }

            if (_fCmdRet == 0x35 || _fCmdRet == 0x30)
            {
                ReaderB.StaticClassReaderB.CloseSpecComPort(_portHandle);
                throw new CardReaderException(
                    new[] { new ErrorDescriptor(Error.ConnectionError, Properties.Resources.Uhf_ConnectionError) },
                    Properties.Resources.Uhf_ConnectionError, null);
            }
        }

        private string? SelectCardInternal(bool readHaltedCard)
        {
            var buffer = new byte[5000];
            var totalLen = 0;
            var cardCount = 0;
            // The mode and flag bytes depend only on OnlyEpc. The buffer receives the tag records,
            // and cardCount receives the number of tags seen.
            _fCmdRet = ReaderB.StaticClassReaderB.Inventory_G2(ref _fComAdr, 0x00, _settings.OnlyEpc ? (byte)0x00 : (byte)0x04,
                _settings.OnlyEpc ? (byte)0 : (byte)1, buffer, ref totalLen, ref cardCount, _portHandle);

            // Exactly one tag must be in the field. Zero tags and several tags both produce
            // CardNotFound, so two tags near the antenna block selection.
            if (cardCount != 1)
            {
                throw new CardReaderException(
                    new[] { new ErrorDescriptor(Error.CardNotFound, Properties.Resources.Uhf_NoCard) },
                    Properties.Resources.Uhf_NoCard, null);
            }

            string? card = null;
            // The tag is decoded only for these return codes. Any other code leaves card null,
            // which ends in CardNotFound below.
            if (_fCmdRet is 0x01 or 0x02 or 0x03 or 0x04 or 0xFB)
            {
                // buffer[0] is the EPC byte count and the EPC follows it. For example, a leading
                // 12 copies bytes 1..12, which become a 24-character uppercase hex string without
                // dashes.
                var epcLen = (int)buffer[0];
                var cardData = new byte[epcLen];
                Array.Copy(buffer, 1, cardData, 0, cardData.Length);
                card = BitConverter.ToString(cardData).Replace("-", "");
            }

            if (card != null)
            {
                // A tag is returned when halted cards are requested, when it differs from the last
                // one, or when more than 5 s have passed since the last return. Example: the same
                // tag is returned at t=0, gives CardNotFound at t=3, and is returned again at t=6,
                // which restarts the timer.
                if (readHaltedCard || card != _haltedCard || _lastReading.AddSeconds(5) < DateTime.Now)
                {
                    _haltedCard = card;
                    _lastReading = DateTime.Now;
                    return card;
                }
            }

            throw new CardReaderException(
                new[] { new ErrorDescriptor(Error.CardNotFound, Properties.Resources.Uhf_NoCard) },
                Properties.Resources.Uhf_NoCard, null);
        }

        /// <summary>
        /// Opens the port for this single attempt; the finally closes it whether the inventory
        /// succeeded or threw.
        /// </summary>
        public string? SelectCard(bool readHaltedCard)
        {
            try
            {
                OpenPort();
                return SelectCardInternal(readHaltedCard);
            }
            finally
            {
                TryClosePort();
            }
        }

        public async Task<string?> SelectCardAsync(int poolingTime, CancellationToken cancellationToken, bool readHaltedCard)
        {
            try
            {
                // The port is opened once before polling. Because the await sits inside the try,
                // it is closed only after the polling task finishes or fails.
                OpenPort();
                return await Task.Run(async () =>
                    {
                        while (!cancellationToken.IsCancellationRequested)
                        {
                            try
                            {
                                return SelectCardInternal(readHaltedCard);
                            }
                            catch (CardReaderException e)
                            {
                                // Only CardNotFound is retried, after waiting poolingTime;
                                // connection and other errors end polling and propagate.
                                if (e.ErrorDescriptor.All(b => b.Error != Error.CardNotFound))
                                {
                                    throw;
                                }

                                if (!cancellationToken.IsCancellationRequested)
                                    await Task.Delay(poolingTime);
                            }

                        }

                        // Cancellation ends polling with null rather than an exception. Passing
                        // the token to Task.Run also cancels the task if the token is already
                        // cancelled before the loop starts.
                        return null;
                    }, cancellationToken);
            }
            finally
            {
                TryClosePort();
            }

        }

        /// <inheritdoc />
        public void WriteData(byte blockNumber, byte[] data)
        {
        }

        /// <summary>
        /// Translates a baud rate into the reader's code 0–6; any rate not listed throws
        /// ArgumentException.
        /// </summary>
        private byte MapBaudRate(int baudRate) =>
            baudRate switch
            {
                9600 => 0,
                19200 => 1,
                38400 => 2,
                43000 => 3,
                56000 => 4,
                57600 => 5,
                115200 => 6,
                _ => throw new ArgumentException(nameof(baudRate))
            };
    }
}

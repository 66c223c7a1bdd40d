/*
 * Reads card UIDs from a device that streams bytes over a serial transport. Incoming bytes are
 * accumulated and passed to CardHelper.TryGetCardUid until it reports a complete UID. A success
 * raises a notification and a console beep, while a timeout becomes CardNotFound, which
 * SelectCardAsync treats as the signal to wait and try again. Data read and write throw
 * NotSupportedException, keys, authorization, beep and halt do nothing, and the reader disposes
 * the transport it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sydatra.Hardware.SerialPort;

namespace Sydatra.Hardware.CardReader
{
    /// <summary>
    /// Предоставляет функции для работы с устройством чтения карт, которое подключено через Serial Port
    /// </summary>
    public sealed class SerialPortCardReader : HardwareBase, ICardReader
    {
        private readonly ISerialPortTransport _transport;
        private readonly ICardReaderSettings _settings;
        private bool _disposed;

        public SerialPortCardReader(ISerialPortTransport transport, ICardReaderSettings settings)
        {
            _transport = transport;
            _settings = settings;
            Attach(transport);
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
            if (disposing && !_disposed)
            {
                _disposed = true;
                // The transport is disposed only on the first Dispose(true).
                _transport.Dispose();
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
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public string SelectCard(bool readHaltedCard)
        {
            // Pending input is dropped first so stale bytes are not parsed as a new card;
            // SelectCardAsync skips this step.
            _transport.Discard();
            return SelectCardInternal();
        }

        private string SelectCardInternal()
        {
            try
            {
                var buffer = new byte[256];
                // Bytes accumulate across reads, so a UID split over several reads is still found.
                // The list starts empty on each attempt, and the parser is consulted once before
                // the first read.
                var data = new List<byte>(256);

                UidResult uidResult;
                while (!(uidResult = CardHelper.TryGetCardUid(data, _settings.UidExtractSettings)).Success)
                {
                    if (!string.IsNullOrWhiteSpace(uidResult.Message))
                    {
                        // Non-empty parser messages from unfinished attempts are forwarded as
                        // low-importance notifications.
                        OnNotification(new Notification(Importance.Low, uidResult.Message));
                    }

                    // This loop only ends without a UID when Read throws, typically with
                    // TimeoutException when nothing arrives.
                    int readed = _transport.Read(buffer);
                    data.AddRange(buffer.Take(readed));
                }

                OnNotification(new Notification(Importance.Medium, uidResult.Uid));
                Console.Beep();
                return uidResult.Uid;
            }
            catch (TimeoutException)
            {
                // A timeout means no complete UID arrived and is reported as CardNotFound, the one
                // error SelectCardAsync retries.
                throw new CardReaderException(
                    new[] { new ErrorDescriptor(Error.CardNotFound, Properties.Resources.ProxReader_GetErrorDescription_Valid_card_not_found) },
                    Properties.Resources.ProxReader_GetErrorDescription_Valid_card_not_found, null);
            }
            catch (Exception e)
            {
                // Every other failure is wrapped, keeping its message and passing the original as
                // the inner exception.
                throw new CardReaderException(e.Message, e);
            }
        }

        /// <inheritdoc />
        public Task<string> SelectCardAsync(int poolingTime, CancellationToken cancellationToken, bool readHaltedCard)
        {
            return Task.Run(async () =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        return SelectCardInternal();
                    }
                    catch (CardReaderException e)
                    {
                        if (e.ErrorDescriptor.Any(b => b.Error == Error.CardNotFound))
                        {
                            // The wait subtracts the read timeout already spent. Example:
                            // poolingTime 1000 and TimeOut 300 wait 700, while poolingTime 350
                            // gives 50, which is under the 100 threshold, so the retry is
                            // immediate.
                            var delay = poolingTime - _settings.TimeOut;
                            if (delay > 100) await Task.Delay(delay);
                        }
                        else throw;
                    }
                }

                // Cancellation yields an empty string, not null.
                return string.Empty;
            });
        }

        /// <inheritdoc />
        public void WriteData(byte blockNumber, byte[] data)
        {
            throw new NotSupportedException();
        }
    }
}

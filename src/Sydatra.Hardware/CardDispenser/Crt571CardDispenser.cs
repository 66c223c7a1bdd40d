/*
 * Controls a card dispenser with a built-in reader, through a framed serial protocol. Every public
 * operation runs inside Execute, which opens a fresh port, runs its commands, closes the port and
 * turns failures into CardDispenserException. For each command, GetPacket builds the frame and
 * WritePacket sends it until the device acknowledges. WaitForPacket then reads the reply frame and
 * checks it by its length field and XOR checksum. OutCard chains these steps: it moves cards to
 * the reader, keeps the first card whose UID can be read and sends unreadable ones to the error
 * bin, reporting both through the two observables.
 */
using System.IO.Ports;
using System.Reactive.Subjects;
using System.Text;

namespace Sydatra.Hardware.CardDispenser
{
    using SerialPort = System.IO.Ports.SerialPort;
    public sealed class Crt571CardDispenser : HardwareBase, ICardDispenser
    {
        private readonly ICardDispenserSettings cardDispenserSettings;

        public Crt571CardDispenser(ICardDispenserSettings settings)
        {
            cardDispenserSettings = settings;
        }

        private SerialPort GetSerialPort()
        {
            // The port uses no parity, 8 data bits, one stop bit and a 2-second read timeout.
            // Leftover bytes from earlier traffic are discarded so they are not taken for an ACK
            // or for the start of a reply.
            var port = new SerialPort($"COM{cardDispenserSettings.PortNumber}", cardDispenserSettings.BaudRate, Parity.None, 8, StopBits.One) { ReadTimeout = 2000 };
            port.Open();
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
            return port;
        }
        /// <summary>
        /// Each call owns its port for its whole run and disposes it afterwards.
        /// CardDispenserException passes through unchanged. Any other exception, such as a timeout
        /// or a port that cannot be opened, is wrapped with its message and kept as the inner
        /// exception.
        /// </summary>
        private R Execute<R>(Func<SerialPort, R> func)
        {
            try
            {
                using (var port = GetSerialPort())
                {
                    return func(port);
                }
            }
            catch (CardDispenserException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new CardDispenserException(ex.Message, ex);
            }
        }

        private void WritePacket(SerialPort port, byte[] packet)
        {
            // At most retryCount (4) writes are made. Counter is 0 and then 1 on the first two
            // passes, so only the third and fourth writes wait 50 ms first. A write timeout is
            // swallowed and Ack is still read. Any answer other than ACK leads to another attempt
            // until the count runs out, and then the method returns without throwing.
            int counter = 0;
            do
            {
                try
                {
                    if (counter++ > 1)
                    {
                        System.Threading.Thread.Sleep(50);
                    }

                    port.Write(packet, 0, packet.Length);

                }
                catch (TimeoutException)
                {
                }
            }
            while (!Ack(port) && counter < retryCount);
        }

        private byte[] WaitForPacket(SerialPort port, int answerTimeout)
        {
            // A reply must fit in 32 bytes. Reads add up until the byte count equals 4 header
            // bytes, plus the big-endian length in bytes 2 and 3, plus ETX and BCC. For a length
            // of 3, the loop stops at 9 bytes.
            var buffer = new byte[32];
            var cnt = 0;
            var actualCnt = 0;
            port.ReadTimeout = answerTimeout;

            try
            {
                do
                {
                    actualCnt = port.Read(buffer, cnt, buffer.Length - cnt);
                    cnt += actualCnt;

                    if (cnt >= 4 && cnt == 4 + (buffer[3] | (buffer[2] << 8)) + 2)
                    {
                        var packet = buffer.Take(cnt).ToArray();
                        // The last byte must equal the XOR of all bytes before it, which is the
                        // same BCC that GetPacket appends.
                        var bcc = CalculateBcc(packet.Take(packet.Length - 1));
                        if (bcc != packet[packet.Length - 1])
                        {
                            throw new CardDispenserException($"Wrong CRC: {bcc} (HEX: {GetHex(bcc)}) for packet [{GetHex(packet)}]");
                        }

                        return packet;
                    }

                } while (actualCnt > 0);


                // Reaching this line means a read returned no bytes before the frame was complete.
                // This case and a SerialPort read timeout both end as CardDispenserException
                // listing the bytes received so far.
                throw new TimeoutException();

            }
            catch (TimeoutException ex)
            {
                throw new CardDispenserException($"Answer was not received, read {cnt} bytes, buffer: [{GetHex(buffer)}]", ex);
            }
        }
        private byte[] ProceedCommand(SerialPort port, byte[] packet, int answerTimeout = 2000)
        {
            WritePacket(port, packet);
            return WaitForPacket(port, answerTimeout);
        }
        private byte[] GetPacket(params byte[] command)
        {
            // A frame holds STX and the address, then a two-byte big-endian length that counts the
            // 'C' head plus the command bytes. The head, the command bytes, ETX and a BCC over
            // everything before it follow. For example, GetPacket(cmdStatus, paramStatus) has
            // length 3 and gives the 9-byte frame F2 00 00 03 43 31 30 03 plus the BCC.
            var raw = new List<byte>()
            {
                STX,
                ADR,
                (byte)(((command.Length + 1) >> 8)), //Length
                (byte)((command.Length + 1) & 0xff), //Length
                cmdHead
            };
            raw.AddRange(command);
            raw.Add(ETX);
            raw.Add(CalculateBcc(raw));
            return raw.ToArray();
        }

        private const byte STX = 0xF2;
        private const byte ADR = 0x00;
        private const byte ETX = 0x03;
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private const byte PMT = 80; //P
        private const byte cmdHead = 67; //C
        private const byte cmdReset = 48; //0
        private const byte cmdStatus = 49; //1
        private const byte cmdCarryCard = 50; //2
        private const byte cmdGetCardUid = 96; //`
        private const byte paramReset = 51; //3
        private const byte paramStatus = 48; //0
        private const byte paramReader = 50; //2
        private const byte paramHoldingPosition = 48; //0
        private const byte paramErrorBin = 51; //3
        private const byte paramGetCardUid = 48; //0
        /// <summary>
        /// Total write attempts per command in WritePacket.
        /// </summary>
        private const int retryCount = 4;

        /// <summary>
        /// Any reply that is not a positive 'P' frame is reported as ErrorOpen. Offset 8 is checked
        /// first, so Empty and CardLowLevel take precedence over a full discard bin flagged at
        /// offset 9.
        /// </summary>
        private CardDispenserStatus TryGetStatus(SerialPort port)
        {
            var answer = ProceedCommand(port, GetPacket(cmdStatus, paramStatus));
            if (!IsPositive(answer))
            {
                return CardDispenserStatus.ErrorOpen;
            }

            if (answer[8] == '0')
            {
                return CardDispenserStatus.Empty;
            }

            if (answer[8] == '1')
            {
                return CardDispenserStatus.CardLowLevel;
            }

            if (answer[9] == '1')
            {
                return CardDispenserStatus.DiscardBinFull;
            }
            return CardDispenserStatus.Ready;
        }

        private string TryReadCard(SerialPort port)
        {
            var answer = ProceedCommand(port, GetPacket(cmdGetCardUid, paramGetCardUid));
            if (!IsPositive(answer))
            {
                return null;
            }

            // Offset 13 holds the UID length. A 4-byte UID starts at offset 14 and any other
            // length at offset 15, and a 4-byte UID becomes an 8-character uppercase hex string. A
            // negative reply gives null, which OutCard treats as an unreadable card.
            var uidLen = answer[13];
            var uidPos = uidLen == 4 ? 14 : 15;
            var uid = answer.Skip(uidPos).Take(uidLen).ToArray();
            return GetHex(uid);
        }

        private void Reset(SerialPort port)
        {
            // Reset and all card movements wait up to 20 seconds for an answer, instead of the
            // default 2 seconds.
            ProceedCommand(port, GetPacket(cmdReset, paramReset), answerTimeout: 20000);
        }

        private void CarryToReader(SerialPort port)
        {
            ProceedCommand(port, GetPacket(cmdCarryCard, paramReader), answerTimeout: 20000);
        }

        private void DispenseCard(SerialPort port)
        {
            ProceedCommand(port, GetPacket(cmdCarryCard, paramHoldingPosition), answerTimeout: 20000);
        }

        private void DiscardCard(SerialPort port)
        {
            ProceedCommand(port, GetPacket(cmdCarryCard, paramErrorBin), answerTimeout: 20000);
        }

        private static bool Ack(SerialPort port)
        {
            var answer = port.ReadByte();
            // Only ACK, NAK or -1 is accepted, and any other byte aborts the command with
            // CardDispenserException. Only ACK counts as acknowledged.
            if (!new int[] { -1, ACK, NAK }.Contains(answer))
            {
                throw new CardDispenserException($"Unexpected answer on getting ACK ({ACK}): {GetHex((byte)answer)}");
            }
            return answer == ACK;
        }

        private static byte CalculateBcc(IEnumerable<byte> data)
        {
            // XORs the bytes together. First throws on an empty sequence, but both callers always
            // pass at least three bytes.
            var result = data.First();
            foreach (var b in data.Skip(1))
            {
                result = (byte)(result ^ b);
            }
            return result;
        }

        public static string GetHex(params byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
                sb.AppendFormat("{0:X2}", b);
            return sb.ToString();
        }

        /// <summary>
        /// Offset 4 holds the reply head, and 'P' marks a positive answer.
        /// </summary>
        private bool IsPositive(byte[] packet)
        {
            return packet[4] == PMT;
        }

        public bool HasCardReader => true;

        private readonly Subject<int> discardedCards = new Subject<int>();

        public IObservable<int> DiscardedCards => discardedCards;

        private readonly Subject<string> cards = new Subject<string>();

        public IObservable<string> Cards => cards;

        public void Reset()
        {
            Execute(port =>
            {
                Reset(port);
                return 0;
            });
        }

        public CardDispenserStatus GetStatus()
        {
            return Execute(port =>
            {
                // The device is reset before every status query, so GetStatus also waits for a
                // reset with the 20-second timeout.
                Reset(port);
                return TryGetStatus(port);
            });
        }

        public string OutCard()
        {
            // Loops until a card with a readable UID is handed out. Each pass checks the status
            // again, so an empty magazine or an error ends the loop with an exception. It then
            // carries the next card to the reader. A readable card is moved to the holding
            // position and its UID is published on Cards. An unreadable card goes to the error
            // bin, and 1 is published on DiscardedCards.
            return Execute(port =>
            {
                Reset(port);
                while (true)
                {
                    var status = TryGetStatus(port);
                    if (status != CardDispenserStatus.Ready && status != CardDispenserStatus.CardLowLevel)
                    {
                        throw new CardDispenserException($"Called to get a card, but dispenser status was {status}");
                    }
                    CarryToReader(port);
                    var cardUid = TryReadCard(port);
                    if (!String.IsNullOrEmpty(cardUid))
                    {
                        DispenseCard(port);
                        cards.OnNext(cardUid);
                        return cardUid;
                    }
                    DiscardCard(port);
                    discardedCards.OnNext(1);
                }
            });
        }

        private bool _disposed;
        protected override void Dispose(bool disposing)
        {
            // The non-short-circuit & still means "not yet disposed and disposing". The subjects
            // are completed before they are disposed so subscribers receive OnCompleted, and the
            // base class is disposed on every call.
            if (!_disposed & disposing)
            {
                _disposed = true;
                discardedCards.OnCompleted();
                cards.OnCompleted();
                discardedCards.Dispose();
                cards.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

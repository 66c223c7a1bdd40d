/*
 * Drives a serial-port card dispenser using STX/ETX-framed commands, and can pair it with a
 * separate card reader. With the reader it reads each card before handing it out, or captures a
 * card a user inserts. Each public operation goes through Execute, which opens a new port, runs a
 * series of commands on it and closes it again. Commands are framed by BuildPacket and resent by
 * SendAckMessage until the device answers ACK. Replies are collected by WaitForPacket, and the hex
 * status bitmask is parsed into CrtStatus. Rejected cards and successfully read card numbers are
 * pushed to the DiscardedCards and Cards observables, which are completed on dispose.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Sydatra.Hardware.CardReader;

namespace Sydatra.Hardware.CardDispenser;
using SerialPort = System.IO.Ports.SerialPort;

/// <summary>
/// Implements both the dispenser and the reader interfaces, but only SelectCardAsync and Beep do
/// real reader work; the block read/write members throw NotSupportedException.
/// </summary>
[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "External resource hardware porting")]
public sealed class CrtCardDispenser: HardwareBase, ICardDispenser, ICardReader
{
    # region Status codes
    /// <summary>
    /// Bit flags parsed from the device's hex status text; the combined members below are masks
    /// tested with bitwise AND, so any one of their bits counts.
    /// </summary>
    [Flags]
    enum CrtStatus : uint
    {
        CaptSensor1 = 0x00000001,
        CaptSensor2 = 0x00000002,
        DispSensor = 0x00000004,
        CardEmpty = 0x00000008,
        CardPreEmpty = 0x00000010,
        JammingCard = 0x00000020,
        OverlappingCards = 0x00000040,
        NoCaptureCard = 0x00000080,
        CardCaptureError = 0x00000100,
        CardDispenseError = 0x00000200,
        CapturingCard = 0x00000400,
        DispensingCard = 0x00000800,
        ErrorCardBinIsFull = 0x00001000,
        FailtureAlarm = 0x00002000,
        
        Busy = DispensingCard | CapturingCard,
        Error = JammingCard,
        /// <summary>
        /// Any card moving, jammed or covering a sensor counts as on the track; TryReset rejects
        /// the card when any of these bits is set.
        /// </summary>
        CardOnTrack = Busy | Error | DispSensor | CaptSensor,
        CaptSensor = CaptSensor1 | CaptSensor2,
    }
    #endregion

    #region Protocol markers
    /// <summary>
    /// ASCII letter bytes used in pairs as command codes inside packets, e.g. R and F for a status
    /// request.
    /// </summary>
    const byte R = (byte)'R';
    const byte F = (byte)'F';
    const byte D = (byte)'D';
    const byte C = (byte)'C';
    const byte P = (byte)'P';
    const byte A = (byte)'A';
    const byte S = (byte)'S';
    const byte I = (byte)'I';
    const byte N = (byte)'N';
    /// <summary>
    /// Argument bytes sent as the third message byte of the FC and IN commands.
    /// </summary>
    const byte ReadingPosition1 = 0x32;
    const byte ReadingPosition2 = 0x33;
    const byte DenyCardCapture = 0x30;
    const byte ReadCardCaprure = 0x32;

    /// <summary>
    /// Framing and handshake control bytes: packets sit between STX and ETX, and the device replies
    /// ACK or NAK to each command.
    /// </summary>
    const byte STX = 0x02;
    const byte ETX = 0x03;
    const byte ACK = 0x06;
    const byte NAK = 0x15;
    const byte ENQ = 0x05;
    #endregion

    readonly ICardDispenserSettings _settings;
    private bool _disposed;

    /// <summary>
    /// May be null; HasCardReader and the null-conditional calls guard its use.
    /// </summary>
    public ICardReader _cardReader { get; }

    private SerialPort GetSerialPort()
    {
        // The 2 s ReadTimeout makes Read throw TimeoutException, and the retry logic in GetStatus,
        // GetSiStatus and TryAcceptCard depends on that.
        var port = new SerialPort($"COM{_settings.PortNumber}", _settings.BaudRate, Parity.None, 8, StopBits.One) {ReadTimeout = 2000}; 
        port.Open();

        return port;
    }

    /// <summary>
    /// The port is disposed when func returns or throws. CardDispenserException passes through
    /// unchanged, and any other exception is wrapped with the original as its inner exception.
    /// </summary>
    private R Execute<R>(Func<SerialPort, R> func)
    {
        try
        {
            using var port = GetSerialPort();

            return func.Invoke(port);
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

    /// <summary>
    /// Writes the packet up to 4 times, pausing 50 ms before each retry, and stops once the device
    /// answers ACK. A NAK triggers another attempt, while any other reply makes Ack throw at once.
    /// A write timeout is swallowed and the reply is still read. ENQ is written only after ACK.
    /// </summary>
    private static void SendAckMessage(SerialPort port, byte[] packet)
    {
        var attemt = 0;
        var acknowledged = false;

        do 
        {
            try
            {
                attemt++;
                
                if (attemt > 1)
                {
                    Thread.Sleep(50);
                }

                port.Write(packet, 0, packet.Length);
            }
            catch (TimeoutException)
            {
            }
        } 
        while (!(acknowledged = Ack(port)) && attemt < 4);

        if (!acknowledged)
        {
            throw new CardDispenserException("Command was not acknowledged: [" + ToHex(packet) + "]");
        }

        Enq(port);
    }

    /// <summary>
    /// Sends RF and parses the reply text as hex. For example, a reply text of "00000008" gives
    /// CardEmpty. On the first timeout it waits 500 ms and repeats the whole exchange; a second
    /// timeout or any other error is rethrown.
    /// </summary>
    static CrtStatus GetStatus(SerialPort port)
    {
        bool tryReset = true;

        while (true)
        {
            try
            {
                byte[] packet = BuildPacket(R, F);

                SendAckMessage(port, packet);

                var answer = WaitForPacket(port); //[STX][R][F]<кодограммы статусов><контрольсуммы битовой информации><стоповый байт 00H><ETX><BCC 4 байтов байтов>

                // Skip(3) drops STX and the two command bytes, and '@' characters are turned into
                // '0' so the text parses as hex.
                string rawStatus = System.Text.Encoding.ASCII.GetString(answer.Skip(3).TakeWhile(b => b != ETX).ToArray());
                rawStatus = rawStatus.Replace("@", "0");

                if (!uint.TryParse(rawStatus, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out uint statusCode))
                {
                    throw new CardDispenserException($"Failed to read status from value: {rawStatus} from [{ToHex(answer)}]");
                }

                return (CrtStatus)statusCode;
            }
            catch (Exception ex)
            {
                // WaitForPacket reports timeouts as a CardDispenserException with the
                // TimeoutException inside, hence the InnerException check.
                if ((ex is TimeoutException || ex.InnerException is TimeoutException) && tryReset)
                {
                    Thread.Sleep(500);
                    tryReset = false;

                    continue;
                }
                
                throw;
            }
        }
    }

    /// <summary>
    /// Same exchange and single retry as GetStatus, but with SI, and returns the raw text unparsed.
    /// </summary>
    private static string GetSiStatus(SerialPort port)
    {
        bool tryReset = true;

        while (true)
        {
            try
            {
                byte[] packet = BuildPacket(S, I);

                SendAckMessage(port, packet);

                var answer = WaitForPacket(port); //[STX][S][I]<информация об установки кода><контрольсуммы битовой информации><стоповый байт 00H><ETX><BCC 4 байтов байтов>

                return System.Text.Encoding.ASCII.GetString(answer.Skip(3).TakeWhile(b => b != ETX).ToArray());
            }
            catch (Exception ex)
            {
                if ((ex is TimeoutException || ex.InnerException is TimeoutException) && tryReset)
                {
                    Thread.Sleep(500);
                    tryReset = false;

                    continue;
                }
                
                throw;
            }
        }
    }

    /// <summary>
    /// Each byte is written as two hex digits followed by a space, e.g. {0x02, 0x52} gives "02 52
    /// ".
    /// </summary>
    public static string ToHex(params byte[] bytes)
    {
        var sb = new System.Text.StringBuilder();

        foreach (byte code in bytes)
        {
            sb.AppendFormat("{0:X2} ", code);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Performs a single Read of up to 32 bytes, which throws TimeoutException after 2 s of
    /// silence. The buffer starts zeroed and ACK is nonzero, so only bytes actually received can
    /// match.
    /// </summary>
    private static bool TryReadByte(SerialPort port, byte expected, out byte[] answer)
    {
        var buffer = new byte[32];
        int count = port.Read(buffer, 0, buffer.Length);
        
        answer = buffer.Take(count).ToArray();

        return buffer.Contains(expected);
    }

    private static void Enq(SerialPort port)
    {
        port.Write(new[] { ENQ }, 0, 1);
    }

    /// <summary>
    /// Returns false only when the first byte received is NAK.
    /// </summary>
    private static bool Ack(SerialPort port)
    {
        if (TryReadByte(port, ACK, out var answer))
        {
            return true;
        }
        else
        {
            if (answer.Length > 0 && answer[0] == NAK)
            {
                return false;
            }
            
            throw new CardDispenserException("Unexpected answer on getting status: [" + ToHex(answer) + "]");
        }
    }

    /// <summary>
    /// Layout is STX, message, ETX, then an XOR of all preceding bytes. For example, R F gives 02
    /// 52 46 03, and the check byte is 02^52^46^03 = 15.
    /// </summary>
    private static byte[] BuildPacket(params byte[] message)
    {
        var packet = new List<byte>(message.Length + 3);

        packet.Add(STX);
        packet.AddRange(message);
        packet.Add(ETX);
        packet.Add(Bcc(packet));

        return packet.ToArray();
    }

    /// <summary>
    /// Needs at least one byte, since message[0] seeds the XOR.
    /// </summary>
    private static byte Bcc(List<byte> message)
    {
        byte bcc = message[0];

        foreach (byte code in  message.Skip(1))
        {
            bcc = (byte)(bcc ^ code);
        }

        return bcc;
    }

    /// <summary>
    /// Appends each Read into a 32-byte buffer and looks for the last ETX. Once the byte after it
    /// (the check byte) has arrived, the frame is verified. On a checksum mismatch the error is
    /// kept and reading continues. A timeout or a zero-byte read ends the wait with either the kept
    /// checksum error or a not-received error.
    /// </summary>
    static byte[] WaitForPacket(SerialPort port)
    {
        var buffer = new byte[32];

        int bufferPos = 0;
        int bytesRead = 0;
        int etxPos = 0;

        CardDispenserException? exception = null;

        try
        {
            do
            {
                bytesRead = port.Read(buffer, bufferPos, buffer.Length - bufferPos);
                bufferPos += bytesRead;

                int nextPacketPos = Array.LastIndexOf(buffer, ETX);

                // Needs an ETX beyond index 0 with its check byte already received, and skips an
                // ETX that was already checked.
                if ( nextPacketPos > 0 && bufferPos > nextPacketPos + 1 && etxPos != nextPacketPos )
                {
                    etxPos = nextPacketPos;

                    // The count is taken from the buffer start. With STX at index 0 and ETX at 10,
                    // this takes 12 bytes, indices 0 to 11, ending at the check byte.
                    var packet = buffer.SkipWhile(b => b != STX).Take(nextPacketPos + 2).ToArray();
                    var bcc = Bcc(packet.Take(packet.Length - 1).ToList());
                    
                    if (bcc != packet[packet.Length - 1])
                    {
                        //last attempt to read in buffer was unsussesfull -> keep reading
                        exception = new CardDispenserException($"Wrong CRC: {bcc} for [{ToHex(packet)}]");
                        continue;
                    }

                    return packet;
                }

            } while (bytesRead > 0);

            // A zero-byte read is routed through the same catch so it produces the same error
            // message.
            throw new TimeoutException();
        }
        catch (TimeoutException ex)
        {
            throw exception ?? new CardDispenserException($"Answer was not received, read {bufferPos} bytes, buffer: [{ToHex(buffer)}]", ex);
        }
    }

    /// <summary>
    /// If a card is anywhere on the track, it is rejected and counted in DiscardedCards. Callers
    /// ignore the -1/0 result.
    /// </summary>
    private int TryReset(SerialPort port)
    {
        var status = GetStatus(port);
        
        if ((status & CrtStatus.CardOnTrack) > 0)
        {
            RejectCard(port, _discardedCards);

            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Any reader exception becomes null, so a read failure is treated the same as no card.
    /// </summary>
    private string? TryReadCard()
    {
        try
        {
            return _cardReader.SelectCard(true);
        }
        catch
        {
            return null;
        }
    }
    
    private static void ToReadingPosition(SerialPort port, byte position)
    {
        var packet = BuildPacket(F, C, position);

        SendAckMessage(port, packet);
        WaitDispensing(port);
    }

    /// <summary>
    /// Polls up to 9 times, 100 ms apart, until neither DispensingCard nor CapturingCard is set. If
    /// CardDispenseError is set at that point it throws; if the device stays busy after all polls
    /// it also throws.
    /// </summary>
    private static void WaitDispensing(SerialPort port)
    {
        for (int attempt = 1; attempt < 10; attempt++)
        {
            Thread.Sleep(100);

            var status = GetStatus(port);
            if ((status & CrtStatus.Busy) == 0)
            {
                if ((status & CrtStatus.CardDispenseError) > 0)
                {
                    throw new CardDispenserException($"Failed to dispense a card: {status}");
                }
                return;
            }
        }

        throw new CardDispenserException("Card dispenser is still busy");
    }

    /// <summary>
    /// Receives the value 1 for each card sent to rejection.
    /// </summary>
    private readonly Subject<int> _discardedCards = new();

	/// <summary>
	/// Sends the same RS command as ForceReset, but also reports the discarded card and waits for
	/// the motion to finish.
	/// </summary>
	private static void RejectCard(SerialPort port, Subject<int> discardedCards)
	{
		var packet = BuildPacket(R, S);

		SendAckMessage(port, packet);

		discardedCards.OnNext(1);

		WaitDispensing(port);
	}

	private static void DispenseCard(SerialPort port)
    {
        var packet = BuildPacket(D, C);

        SendAckMessage(port, packet);

        WaitDispensing(port);
    }

    /// <summary>
    /// Receives each card number that OutCard dispensed after a successful read.
    /// </summary>
    private readonly Subject<string> _cards = new();

    public CrtCardDispenser(ICardDispenserSettings settings, ICardReader cardReader)
    {
        _settings = settings;
        _cardReader = cardReader;
        if (_cardReader != null)
            Attach(_cardReader);
    }

    /// <summary>
    /// Requires both the settings flag and an attached reader.
    /// </summary>
    public bool HasCardReader => _settings.HasCardReader && _cardReader != null;

    public IObservable<int> DiscardedCards => _discardedCards;

    public IObservable<string> Cards => _cards;

    /// <summary>
    /// Subjects are completed before they are disposed, so subscribers see OnCompleted. The reader
    /// is disposed here as well, so this instance owns it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!_disposed & disposing)
        {
            _disposed = true;

            _discardedCards.OnCompleted();
            _cards.OnCompleted();

            _discardedCards.Dispose();
            _cards.Dispose();

            _cardReader?.Dispose();
        }

        base.Dispose(disposing);
    }

	/// <summary>
	/// Checks are ordered, so the first match wins: Empty, then Error, then Busy. For example,
	/// CardEmpty together with DispensingCard reports Empty.
	/// </summary>
	public CardDispenserStatus GetStatus() =>
        Execute(port =>
        {
            var status = GetStatus(port);

            if ((status & CrtStatus.CardEmpty) > 0)
            {
                return CardDispenserStatus.Empty;
            }

            if ((status & CrtStatus.Error) > 0)
            {
                return CardDispenserStatus.Error;
            }

            if ((status & (CrtStatus.Busy)) > 0)
            {
                return CardDispenserStatus.Busy;
            }

            return CardDispenserStatus.Ready;
        });

    /// <summary>
    /// Clears the track first. With a reader, each card is tried at reading position 1, then at
    /// position 2. An unreadable card is rejected and the next one is tried. Only a card that was
    /// read is dispensed and published. Without a reader a card is dispensed and null is returned.
    /// </summary>
    public string? OutCard() =>
        Execute(port =>
        {
            TryReset(port);

            if (HasCardReader)
            {
                string? card = null;
                const int maxUnreadCards = 3;
                var rejected = 0;

                do
                {
                    ToReadingPosition(port, ReadingPosition1);

                    card = TryReadCard();

                    if (string.IsNullOrEmpty(card))
                    {
                        ToReadingPosition(port, ReadingPosition2);

                        card = TryReadCard();
                    }

                    if (!string.IsNullOrEmpty(card))
                    {
                        break;
                    }

                    RejectCard(port, _discardedCards); //no card read -> delete it

                    // On the third unreadable card rejected becomes 3 and the call throws, so at
                    // most 3 cards are rejected per call.
                    if (++rejected == maxUnreadCards)
                    {
                        throw new CardDispenserException($"No card could be read, {rejected} cards rejected");
                    }
                } 
                while (true);

                DispenseCard(port);

                _cards.OnNext(card!);

                return card;
            }
            else
            {
                DispenseCard(port);
                return null;
            }
        });

    public void Reset()
    {
        _ = Execute(port =>
          {
              TryReset(port);
              return 0;
          }
        );
    }

    public bool ReadWriteSupported => false;

    public string? SelectCard(bool readHaltedCard)
    {
        throw new NotSupportedException("Use SelectCardAsync instead");
    }

    /// <summary>
    /// The token is not passed to Task.Run; it is only checked between polling steps inside
    /// TrySelectCard.
    /// </summary>
    public Task<string?> SelectCardAsync(int poolingTime, CancellationToken cancellationToken, bool readHaltedCard)
    {
        return Task<string?>.Run(() => Execute(port => TrySelectCard(port, poolingTime, cancellationToken)));
    }

    /// <summary>
    /// A leftover capture error is first cleared with deny-capture and RS. Then capture is enabled
    /// with IN and CP is sent. A timeout, direct or wrapped, returns false; other errors propagate.
    /// </summary>
    private bool TryAcceptCard(SerialPort port)
    {
        try
        {
            if ((GetStatus(port) & CrtStatus.CardCaptureError) == CrtStatus.CardCaptureError)
            {
                DenyCaprure(port);
                Thread.Sleep(50);
                ForceReset(port);
                Thread.Sleep(50);
            }

            byte[] packet = BuildPacket(I, N, ReadCardCaprure);

            SendAckMessage(port, packet);

            Thread.Sleep(50);

            packet = BuildPacket(C, P);

            SendAckMessage(port, packet);
            
            return true;
        }
        catch (Exception ex)
        {
            if (ex is TimeoutException || ex.InnerException is TimeoutException)
            {
                return false;
            }

            throw;
        }
    }

    /// <summary>
    /// Repeats accept-and-check until a card number is read or cancellation is requested. When
    /// CaptSensor2 is set, the card is read and DC is sent, and the final forced reset is skipped.
    /// A null read keeps the loop going. The method then waits while CaptSensor1 stays set.
    /// </summary>
    private string? TrySelectCard(SerialPort port, int poolingTime, CancellationToken cancellationToken)
    {
        TryReset(port);

        bool keepTryingToReset = true;

        try
        {
            string? card = string.Empty;

            while (!cancellationToken.IsCancellationRequested && string.IsNullOrEmpty(card))
            {

                // Makes a second attempt if the first one timed out.
                if (!TryAcceptCard(port))
                {
                    //there were no cards offered for a while
                    TryAcceptCard(port);
                }

                if ((GetStatus(port) & CrtStatus.CaptSensor2) > 0)
                {
                    card = TryReadCard();
                    
                    DispenseCard(port);

                    keepTryingToReset = false;
                }
                else
                {
                    Thread.Sleep(poolingTime);
                }
            }

            while (!cancellationToken.IsCancellationRequested && ((GetStatus(port) & CrtStatus.CaptSensor1) == CrtStatus.CaptSensor1))
            {
                Thread.Sleep(poolingTime);
            }

            return card;
        }
        finally
        {
            // Runs on success, on cancellation and on exceptions alike, so capture is always
            // disabled before the port closes. Errors from the forced reset are ignored.
            DenyCaprure(port);
            Thread.Sleep(50);

            if (keepTryingToReset)
            {
                try
                {
                    ForceReset(port);
                }
                catch
                {
                }
            }
        }
    }

    private static void DenyCaprure(SerialPort port)
    {
        var packet = BuildPacket(I, N, DenyCardCapture);

        SendAckMessage(port, packet);
    }

    private static void ForceReset(SerialPort port)
    {
        var packet = BuildPacket(R, S);

        SendAckMessage(port, packet);
    }
    
    public void Authorization(KeyType key, byte sectorNumber, byte keyNumber)
    {
        throw new NotSupportedException();
    }

    public void WriteData(byte blockNumber, byte[] data)
    {
        throw new NotSupportedException();
    }

    public byte[] ReadData(byte blockNumber)
    {
        throw new NotSupportedException();
    }

    public void AddKey(byte number, byte[] key)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Delegated to the attached reader, and does nothing when there is none.
    /// </summary>
    public void Beep(BeepType beep)
    {
        _cardReader?.Beep(beep);
    }

    public void Halt()
    {
    }

}

/*
 * Stand-in for a CRT card dispenser on a serial line (8N1). The host sends STX cmd ETX BCC (BCC is
 * the XOR of the bytes before it); the device answers ACK (NAK on a bad BCC, or to a command the
 * test has it refuse), and on the host's ENQ carries the command out. RF answers STX 'R' 'F'
 * <status flags as 8 hex digits> ETX BCC; DC gives the card out at the mouth, FC moves a card from
 * the stacker to the reader, RS takes the card in the channel into the bin, IN opens (0x32) or
 * shuts (0x30) the slot for a customer's card, and CP takes a card inserted at the mouth in to the
 * reader.
 */
using System.Threading;

namespace Sydatra.Hardware.Stubs
{
    public class CrtDevice : CardDispenserDevice
    {
        private const byte STX = 0x02, ETX = 0x03, ENQ = 0x05, ACK = 0x06, NAK = 0x15;

        private byte[]? _command;
        private bool _insertPermitted;
        private bool _dispenseError;
        private string? _refused;
        private int _refusals;

        public CrtDevice(string portName) : base(portName)
        {
        }

        /// <summary>The card at the reader position, as the attached card reader sees it.</summary>
        public string? CardAtReader
        {
            get { lock (Sync) return CardPosition == Position.Reader ? CardUid : null; }
        }

        /// <summary>A customer pushes a card into the slot, once the device opens it.</summary>
        public void InsertCard(string uid, int timeout = 10000)
        {
            for (var waited = 0; ; waited += 20)
            {
                lock (Sync)
                {
                    if (_insertPermitted && CardPosition == Position.None)
                    {
                        CardUid = uid;
                        CardPosition = Position.Mouth;
                        CardReturned = false;
                        return;
                    }
                }
                if (waited > timeout)
                    throw new TimeoutException("The slot stays shut");
                Thread.Sleep(20);
            }
        }

        /// <summary>The device answers NAK to the next sends of the command, as many as given.</summary>
        public void Refuse(string command, int times)
        {
            lock (Sync)
            {
                _refused = command;
                _refusals = times;
            }
        }

        private bool Refused(List<byte> packet)
        {
            lock (Sync)
            {
                if (_refusals == 0 || System.Text.Encoding.ASCII.GetString(packet.ToArray(), 1, 2) != _refused)
                    return false;
                _refusals--;
                return true;
            }
        }

        private uint Status()
        {
            uint status = 0;
            if (CardPosition == Position.Mouth) status |= 0x1;
            if (CardPosition == Position.Reader) status |= 0x2;
            if (Stacker.Count == 0) status |= 0x8;
            if (Jammed) status |= 0x20;
            if (_dispenseError) status |= 0x200;
            if (Bin >= BinCapacity) status |= 0x1000;
            return status;
        }

        protected override void Serve()
        {
            var b = Line.ReadByte();
            if (b == ENQ)
            {
                byte[]? reply;
                lock (Sync)
                    reply = _command == null ? null : Execute(_command);
                _command = null;
                if (reply != null)
                    Line.Write(reply);
                return;
            }
            if (b != STX)
                return;
            var packet = new List<byte> { b };
            do
                packet.Add(Line.ReadByte());
            while (packet[packet.Count - 1] != ETX);
            var bcc = Line.ReadByte();
            if (packet.Aggregate((x, y) => (byte)(x ^ y)) != bcc || Refused(packet))
            {
                Line.Write(NAK);
                return;
            }
            _command = packet.Skip(1).Take(packet.Count - 2).ToArray();
            Line.Write(ACK);
        }

        private byte[]? Execute(byte[] command)
        {
            switch (System.Text.Encoding.ASCII.GetString(command, 0, 2))
            {
                case "RF":
                    var packet = new List<byte> { STX, (byte)'R', (byte)'F' };
                    packet.AddRange(System.Text.Encoding.ASCII.GetBytes(Status().ToString("X8")));
                    packet.Add(ETX);
                    packet.Add(packet.Aggregate((x, y) => (byte)(x ^ y)));
                    return packet.ToArray();
                case "DC":
                    _dispenseError = false;
                    if (CardPosition == Position.Reader)
                    {
                        CardPosition = Position.Mouth;
                        CardReturned = true;
                    }
                    else if (CardPosition == Position.None)
                        _dispenseError = !Feed(Position.Mouth);
                    break;
                case "FC":
                    _dispenseError = CardPosition == Position.None && !Feed(Position.Reader);
                    break;
                case "RS":
                    _dispenseError = false;
                    Capture();
                    break;
                case "IN":
                    _insertPermitted = command[2] == 0x32;
                    break;
                case "CP":
                    if (_insertPermitted && CardPosition == Position.Mouth && !CardReturned)
                        CardPosition = Position.Reader;
                    break;
            }
            return null;
        }
    }
}

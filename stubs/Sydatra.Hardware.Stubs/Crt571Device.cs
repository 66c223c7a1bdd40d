/*
 * Stand-in for a CRT-571 card dispenser with an RF card reader on a serial line (8N1). The host
 * sends F2 ADR LENH LENL 'C' cm pm ETX BCC (LEN counts 'C' cm pm, BCC is the XOR of the bytes
 * before it); the device answers ACK (NAK on a bad BCC), then F2 ADR LENH LENL 'P' cm pm st0 st1
 * st2 [data] ETX BCC, or 'N' cm pm e1 e0 when it cannot. st0: card in the channel ('0' none, '1' at
 * the mouth, '2' at the reader); st1: stacker ('0' empty, '1' low, '2' enough); st2: bin ('1' full).
 * Commands: '0' '3' reset, taking a card left in the channel into the bin; '1' '0' status; '2' '2'
 * card to the reader, '2' '0' to the mouth, '2' '3' into the bin; '`' '0' read the card's UID
 * (data: three bytes, the UID length, one more byte ahead of a UID longer than 4, the UID).
 */
namespace Sydatra.Hardware.Stubs
{
    public class Crt571Device : CardDispenserDevice
    {
        private const byte STX = 0xF2, ETX = 0x03, ACK = 0x06, NAK = 0x15;
        private const int LowLevel = 5;

        public Crt571Device(string portName) : base(portName)
        {
        }

        protected override void Serve()
        {
            if (Line.ReadByte() != STX)
                return;
            var frame = new List<byte> { STX, Line.ReadByte(), Line.ReadByte(), Line.ReadByte() };
            var length = (frame[2] << 8) | frame[3];
            for (var i = 0; i < length + 1; i++)
                frame.Add(Line.ReadByte());
            if (frame.Aggregate((x, y) => (byte)(x ^ y)) != Line.ReadByte() || frame[frame.Count - 1] != ETX)
            {
                Line.Write(NAK);
                return;
            }
            Line.Write(ACK);
            byte[] reply;
            lock (Sync)
                reply = Execute(frame[5], frame[6]);
            var packet = new List<byte> { STX, frame[1], (byte)(reply.Length >> 8), (byte)reply.Length };
            packet.AddRange(reply);
            packet.Add(ETX);
            packet.Add(packet.Aggregate((x, y) => (byte)(x ^ y)));
            Line.Write(packet.ToArray());
        }

        private byte[] Execute(byte cm, byte pm)
        {
            var ok = true;
            byte[] data = new byte[0];
            switch ((char)cm, (char)pm)
            {
                case ('0', '3'):
                    Jammed = false;
                    Capture();
                    break;
                case ('1', '0'):
                    break;
                case ('2', '2'):
                    if (CardPosition == Position.None)
                        ok = Feed(Position.Reader);
                    else
                        CardPosition = Position.Reader;
                    break;
                case ('2', '0'):
                    ok = CardPosition != Position.None;
                    if (ok)
                    {
                        CardPosition = Position.Mouth;
                        CardReturned = true;
                    }
                    break;
                case ('2', '3'):
                    ok = Capture();
                    break;
                case ('`', '0'):
                    ok = CardPosition == Position.Reader && CardUid != null;
                    if (ok)
                    {
                        var uid = Enumerable.Range(0, CardUid!.Length / 2).Select(i => Convert.ToByte(CardUid.Substring(i * 2, 2), 16)).ToArray();
                        data = new byte[] { (byte)'0', (byte)'0', (byte)'0', (byte)uid.Length }
                            .Concat(uid.Length == 4 ? uid : new byte[] { 0 }.Concat(uid)).ToArray();
                    }
                    break;
                default:
                    ok = false;
                    break;
            }
            if (!ok)
                return new[] { (byte)'N', cm, pm, (byte)'1', (byte)'0' };
            var st0 = CardPosition == Position.None ? '0' : CardPosition == Position.Mouth ? '1' : '2';
            var st1 = Stacker.Count == 0 ? '0' : Stacker.Count <= LowLevel ? '1' : '2';
            var st2 = Bin >= BinCapacity ? '1' : '0';
            return new[] { (byte)'P', cm, pm, (byte)st0, (byte)st1, (byte)st2 }.Concat(data).ToArray();
        }
    }
}

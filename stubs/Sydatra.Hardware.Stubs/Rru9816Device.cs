/*
 * Stand-in for an RRU9816 UHF RFID reader on the far end of a pty (PtyDevice). It reads frames
 * "Len Adr Cmd Data CRC16" (Len = frame length - 1, CRC-16/MCRF4XX, low byte first), ignores a
 * frame whose CRC is wrong, as the reader does, and answers from the tags in its field: an
 * inventory (0x01) gives the EPC of the tag there, a read of the TID bank (0x02) the tag's TID
 * words; the setup commands are acknowledged. The last byte of each answer comes a moment after
 * the rest, as on a slow line.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Sydatra.Hardware.Stubs
{
    public sealed class Rru9816Device : IDisposable
    {
        private readonly PtyDevice _line;
        private readonly List<(byte[] Epc, byte[] Tid)> _field = new List<(byte[], byte[])>();
        private readonly Thread _thread;
        private volatile bool _disposed;

        public Rru9816Device(string portName)
        {
            _line = new PtyDevice(portName);
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>Frames received with a wrong CRC.</summary>
        public int BadFrames { get; private set; }

        public void PutTag(byte[] epc, byte[] tid)
        {
            lock (_field)
                _field.Add((epc, tid));
        }

        public void RemoveTags()
        {
            lock (_field)
                _field.Clear();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var frame = new List<byte> { _line.ReadByte() };
                    if (_disposed)
                        return;
                    while (frame.Count < frame[0] + 1)
                        frame.Add(_line.ReadByte());
                    var crc = Crc(frame.Take(frame.Count - 2));
                    if (frame[frame.Count - 2] != (byte)crc || frame[frame.Count - 1] != (byte)(crc >> 8))
                    {
                        BadFrames++;
                        continue;
                    }

                    Answer(frame[1], frame[2], frame.Skip(3).Take(frame.Count - 5).ToArray());
                }
            }
            catch (Exception)
            {
                // the line is closed
            }
        }

        private void Answer(byte adr, byte cmd, byte[] data)
        {
            (byte[] Epc, byte[] Tid)[] tags;
            lock (_field)
                tags = _field.ToArray();
            switch (cmd)
            {
                case 0x01: // inventory: status 01, antenna 01, tag count, then length and EPC of each tag, RSSI
                    var reply = new List<byte> { 0x01, 0x01, (byte)tags.Length };
                    foreach (var tag in tags)
                    {
                        reply.Add((byte)tag.Epc.Length);
                        reply.AddRange(tag.Epc);
                    }
                    if (tags.Length > 0)
                        reply.Add(0x50);
                    Send(adr, cmd, reply.ToArray());
                    break;
                case 0x02: // read data: ENum (words), EPC, Mem, WordPtr, Num, Pwd
                    var epc = data.Skip(1).Take(data[0] * 2).ToArray();
                    var mem = data[1 + epc.Length];
                    var ptr = data[2 + epc.Length];
                    var num = data[3 + epc.Length];
                    var found = tags.FirstOrDefault(t => t.Epc.SequenceEqual(epc));
                    if (found.Tid == null || mem != 0x02)
                        Send(adr, cmd, 0xFB); // no tag operable
                    else
                        Send(adr, cmd, new byte[] { 0x00 }.Concat(found.Tid.Skip(ptr * 2).Take(num * 2)).ToArray());
                    break;
                case 0x22: case 0x24: case 0x25: case 0x28: case 0x2F: case 0x40:
                    Send(adr, cmd, 0x00);
                    break;
                default:
                    Send(adr, cmd, 0xFE); // illegal command
                    break;
            }
        }

        private void Send(byte adr, byte cmd, params byte[] statusAndData)
        {
            var frame = new List<byte> { (byte)(statusAndData.Length + 4), adr, cmd };
            frame.AddRange(statusAndData);
            var crc = Crc(frame);
            frame.Add((byte)crc);
            _line.Write(frame.ToArray());
            Thread.Sleep(20); // a slow line: the last byte comes later
            _line.Write((byte)(crc >> 8));
        }

        private static ushort Crc(IEnumerable<byte> data)
        {
            ushort crc = 0xFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (var i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
            }
            return crc;
        }

        public void Dispose()
        {
            // Wake the serving thread with a byte from the port end and let it go before the line closes:
            // closing the line's input while a read waits on it fails under Mono.
            _disposed = true;
            try
            {
                using var port = new FileStream(_line.PortName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
                port.WriteByte(0);
            }
            catch (Exception)
            {
                // the line is already down
            }

            _thread.Join(2000);
            _line.Dispose();
        }
    }
}

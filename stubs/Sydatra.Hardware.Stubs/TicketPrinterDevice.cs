/*
 * Stand-in for a serial ticket printer (plain RS232, Zebra or Svelta) on the device end of a
 * PtyDevice: it keeps the bytes it is given to print, answers Zebra's "~HS" host status and
 * Svelta's "<SBF>" status from its flags, and, as a Svelta, answers each ticket with Answer
 * (ACK, 0x06) once the line falls quiet.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Sydatra.Hardware.Stubs
{
    public sealed class TicketPrinterDevice : IDisposable
    {
        public enum Kind { Plain, Zebra, Svelta }

        private const char Stx = '\x02', Etx = '\x03';
        private readonly PtyDevice _line;
        private readonly Kind _kind;
        private readonly List<byte> _printed = new List<byte>();
        private readonly Timer _quiet;
        private readonly Thread _reader;

        public TicketPrinterDevice(string portName, Kind kind)
        {
            _kind = kind;
            _line = new PtyDevice(portName);
            _quiet = new Timer(_ => _line.Write(Answer));
            _reader = new Thread(Serve) { IsBackground = true };
            _reader.Start();
        }

        public bool PaperOut { get; set; }
        public bool HeadUp { get; set; }
        public bool CoverOpen { get; set; }
        /// <summary>What a Svelta answers to a printed ticket.</summary>
        public byte Answer { get; set; } = 0x06;

        public byte[] Printed
        {
            get { lock (_printed) return _printed.ToArray(); }
        }

        /// <summary>Waits until at least count bytes were printed.</summary>
        public byte[] WaitPrinted(int count)
        {
            for (var i = 0; i < 100 && Printed.Length < count; i++)
                Thread.Sleep(20);
            return Printed;
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var b = _line.ReadByte();
                    lock (_printed)
                    {
                        _printed.Add(b);
                        if (_kind == Kind.Zebra && EndsWith("~HS"))
                            _line.Write(Encoding.ASCII.GetBytes(ZebraStatus()));
                        else if (_kind == Kind.Svelta && EndsWith("<SBF>"))
                            _line.Write(Encoding.ASCII.GetBytes(SveltaStatus()));
                        else if (_kind == Kind.Svelta)
                            _quiet.Change(100, Timeout.Infinite);
                    }
                }
            }
            catch (Exception)
            {
                // the line was closed
            }
        }

        /// <summary>Takes a command off the printed bytes when they end with it.</summary>
        private bool EndsWith(string command)
        {
            var bytes = Encoding.ASCII.GetBytes(command);
            if (_printed.Count < bytes.Length || !_printed.Skip(_printed.Count - bytes.Length).SequenceEqual(bytes))
                return false;
            _printed.RemoveRange(_printed.Count - bytes.Length, bytes.Length);
            _quiet.Change(Timeout.Infinite, Timeout.Infinite);
            return true;
        }

        private static char Flag(bool value) => value ? '1' : '0';

        /// <summary>The three ZPL host status strings, each framed by STX/ETX and ended by CR LF.</summary>
        public string ZebraStatus() =>
            $"{Stx}030,{Flag(PaperOut)},0,1234,000,0,0,0,000,0,0,0{Etx}\r\n" +
            $"{Stx}000,0,{Flag(HeadUp)},0,0,0,0,0,00000000,0,000{Etx}\r\n" +
            $"{Stx}1234,0{Etx}\r\n";

        /// <summary>"&lt;SBF," then four two-digit decimal bit fields: paper, head/cover, errors, memory.</summary>
        private string SveltaStatus() =>
            $"<SBF,{(PaperOut ? 1 : 0):00}{(HeadUp ? 1 : 0) | (CoverOpen ? 2 : 0):00}0000>";

        public void Dispose()
        {
            _line.Dispose();
            _reader.Join(1000);
            _quiet.Dispose();
        }
    }
}

/*
 * Stand-in for RJCP.IO.Ports (the SerialPortStream library), which no registry serves: the members
 * SerialPortStreamTransport calls, handing on to System.IO.Ports.SerialPort. Read returns 0 when the
 * read timeout passes with no data.
 */
using System;
using Sys = System.IO.Ports;

namespace RJCP.IO.Ports
{
    [Flags]
    public enum Handshake { None = 0, XOn = 1, Rts = 2, RtsXOn = 3, DtrRtsXOn = 7 }

    public enum Parity { None, Odd, Even, Mark, Space }

    public enum StopBits { One, One5, Two }

    public enum SerialError { TXFull = 256, RXOver = 1, Overrun = 2, RXParity = 4, Frame = 8 }

    public class SerialErrorReceivedEventArgs : EventArgs
    {
        public SerialErrorReceivedEventArgs(SerialError eventType)
        {
            EventType = eventType;
        }

        public SerialError EventType { get; }
    }

    /// <summary>
    /// Unlike RJCP's SerialPortStream, which derives from Stream, this class is only IDisposable,
    /// so it cannot be handed to code that expects a Stream.
    /// </summary>
    public class SerialPortStream : IDisposable
    {
        private readonly Sys.SerialPort _port = new Sys.SerialPort();

        public SerialPortStream()
        {
            _port.ErrorReceived += (s, e) => ErrorReceived?.Invoke(this, new SerialErrorReceivedEventArgs((SerialError)e.EventType));
        }

        public event EventHandler<SerialErrorReceivedEventArgs>? ErrorReceived;

        public string PortName { get => _port.PortName; set => _port.PortName = value; }
        public int BaudRate { get => _port.BaudRate; set => _port.BaudRate = value; }
        public int DataBits { get => _port.DataBits; set => _port.DataBits = value; }
        public int ReadTimeout { get => _port.ReadTimeout; set => _port.ReadTimeout = value; }
        public bool DtrEnable { get => _port.DtrEnable; set => _port.DtrEnable = value; }
        public bool RtsEnable { get => _port.RtsEnable; set => _port.RtsEnable = value; }

        public StopBits StopBits
        {
            get => _port.StopBits switch { Sys.StopBits.Two => StopBits.Two, Sys.StopBits.OnePointFive => StopBits.One5, _ => StopBits.One };
            set => _port.StopBits = value switch { StopBits.Two => Sys.StopBits.Two, StopBits.One5 => Sys.StopBits.OnePointFive, _ => Sys.StopBits.One };
        }

        public Parity Parity
        {
            get => (Parity)_port.Parity;
            set => _port.Parity = (Sys.Parity)value;
        }

        private Handshake _handshake;

        // System.IO.Ports has no DTR/DSR flow control: the port keeps the DTR flag of the handshake
        // set, but hands on only its RTS/CTS and XOn/XOff parts.
        public Handshake Handshake
        {
            get => _handshake;
            set => _port.Handshake = (Sys.Handshake)((_handshake = value) & Handshake.RtsXOn);
        }

        public bool IsOpen => _port.IsOpen;

        public void Open() => _port.Open();

        public void DiscardInBuffer() => _port.DiscardInBuffer();

        public void DiscardOutBuffer() => _port.DiscardOutBuffer();

        public void Write(byte[] buffer, int offset, int count) => _port.Write(buffer, offset, count);

        public int Read(byte[] buffer, int offset, int count)
        {
            try
            {
                return _port.Read(buffer, offset, count);
            }
            catch (TimeoutException)
            {
                return 0;
            }
        }

        public void Dispose() => _port.Dispose();
    }
}

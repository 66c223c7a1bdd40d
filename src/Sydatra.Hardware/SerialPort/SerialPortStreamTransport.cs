/*
 * Serial transport built on the RJCP SerialPortStream but configured from settings in
 * System.IO.Ports types. The constructor translates handshake, parity and stop bits through the
 * static mapping methods and subscribes to port errors, which become notifications instead of
 * exceptions. Read, Write and Discard open the port lazily, so constructing the transport does not
 * touch the device. Dispose unhooks the handler and closes the port at most once.
 */
using Sydatra.Hardware.Properties;
using RJCP.IO.Ports;

using SystemHandshake = System.IO.Ports.Handshake;
using RjcpHandshake = RJCP.IO.Ports.Handshake;
using SystemParity = System.IO.Ports.Parity;
using RjcpParity = RJCP.IO.Ports.Parity;
using SystemStopBits = System.IO.Ports.StopBits;
using RjcpStopBits = RJCP.IO.Ports.StopBits;


namespace Sydatra.Hardware.SerialPort;

public sealed class SerialPortStreamTransport : NotificatorBase, ISerialPortTransport
{
    private bool _disposed;

    private readonly SerialPortStream _port;

    public ISerialPortTransportSettings Settings { get; }

    public SerialPortStreamTransport(ISerialPortTransportSettings serialPortSettings)
    {
        Settings = serialPortSettings;

        _port = new SerialPortStream
        {
            PortName = Settings.PortName.GetPortName(),
            BaudRate = Settings.BaudRate,
            DataBits = Settings.DataBits,
            StopBits = GetStopBits(Settings.StopBits),
            Parity = GetParity(Settings.Parity),
            Handshake = GetHandshake(Settings.Handshake),
            ReadTimeout = Settings.TimeOut,
            DtrEnable = Settings.DtrEnable,
            RtsEnable = Settings.RtsEnable
        };

        _port.ErrorReceived += OnErrorReceived;
    }

    private void OnErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
        OnNotification(new Notification(Importance.Error, string.Format(Resources.SerialPort0ErrorReceived1, _port.PortName, e.EventType)));
    }

    /// <summary>
    /// XOnXOff maps to RJCP XOn, and RequestToSendXOnXOff maps to RtsXOn. Any other value throws
    /// ArgumentException, so the constructor fails.
    /// </summary>
    private static RjcpHandshake GetHandshake(SystemHandshake handshake)
    {
        return handshake switch
        {
            SystemHandshake.None => RjcpHandshake.None,
            SystemHandshake.XOnXOff => RjcpHandshake.XOn,
            SystemHandshake.RequestToSend => RjcpHandshake.Rts,
            SystemHandshake.RequestToSendXOnXOff => RjcpHandshake.RtsXOn,
            _ => throw new ArgumentException($"Unsupported Handshake: {handshake}")
        };
    }

    private static RjcpParity GetParity(SystemParity parity)
    {
        return parity switch
        {
            SystemParity.None => RjcpParity.None,
            SystemParity.Odd => RjcpParity.Odd,
            SystemParity.Even => RjcpParity.Even,
            SystemParity.Mark => RjcpParity.Mark,
            SystemParity.Space => RjcpParity.Space,
            _ => throw new ArgumentException($"Unsupported Parity: {parity}"),
        };
    }

    /// <summary>
    /// StopBits.None has no RJCP counterpart and is treated as one stop bit, so settings holding
    /// None still construct.
    /// </summary>
    private static RjcpStopBits GetStopBits(SystemStopBits stopBits)
    {
        return stopBits switch
        {
            SystemStopBits.None => RjcpStopBits.One,
            SystemStopBits.One => RjcpStopBits.One,
            SystemStopBits.Two => RjcpStopBits.Two,
            SystemStopBits.OnePointFive => RjcpStopBits.One5,
            _ => throw new ArgumentException($"Unsupported StopBits: {stopBits}")
        };
    }

    /// <summary>
    /// This opens the port only while it is closed, so every operation can call it first.
    /// </summary>
    private void TryOpenPort()
    {
        if (!_port.IsOpen)
            _port.Open();
    }

    public void Discard()
    {
        TryOpenPort();
        _port.DiscardInBuffer();
        _port.DiscardOutBuffer();
    }

    protected override void Dispose(bool disposing)
    {
        // The flag turns repeated Dispose calls into no-ops. It is set before closing, so a close
        // that throws is not attempted again.
        if (disposing && !_disposed)
        {
            _disposed = true;

            try
            {
                _port.ErrorReceived -= OnErrorReceived;
                _port.Dispose();
            }
            catch (Exception e)
            {
                // A failure while closing is reported as a notification rather than thrown out of
                // Dispose.
                OnNotification(new Notification(e, string.Format(Resources.ErrorWhileDisposingPort0, _port.PortName)));
            }
        }

        base.Dispose(disposing);
    }

    public int Read(byte[] buffer)
    {
        TryOpenPort();
        int length = _port.Read(buffer, 0, buffer.Length);
        // A zero-byte read is turned into TimeoutException, so a successful call always returns at
        // least one byte. An empty buffer also reads zero and throws.
        if (length == 0)
            throw new TimeoutException();

        return length;
    }

    public void Write(byte[] buffer)
    {
        TryOpenPort();
        // Both buffers are cleared before every write, so reply bytes left unread from an earlier
        // exchange are dropped. The next Read sees only data that arrived after this discard.
        Discard();
        _port.Write(buffer, 0, buffer.Length);
    }
}

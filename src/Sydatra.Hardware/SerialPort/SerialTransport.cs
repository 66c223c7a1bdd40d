/*
 * Serial transport built directly on System.IO.Ports.SerialPort, taking its settings without
 * translation. The port opens lazily on the first Read, Write or Discard. Port errors become
 * notifications, and Dispose unhooks the handler and closes the port once.
 */
using Sydatra.Hardware.Properties;
using System.IO.Ports;


namespace Sydatra.Hardware.SerialPort;

public sealed class SerialTransport : NotificatorBase, ISerialPortTransport
{
    private readonly System.IO.Ports.SerialPort _port;

    private bool _disposed;

    public ISerialPortTransportSettings Settings { get; }
    
    public SerialTransport(ISerialPortTransportSettings serialPortTransportSettings)
    {
        Settings = serialPortTransportSettings;

        _port = new System.IO.Ports.SerialPort
        {
            PortName = Settings.PortName.GetPortName(),
            BaudRate = Settings.BaudRate,
            DataBits = Settings.DataBits,
            StopBits = Settings.StopBits,
            Parity = Settings.Parity,
            Handshake = Settings.Handshake,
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

    private void TryOpenPort()
    {
        if (!_port.IsOpen)
            _port.Open();
    }

    public int Read(byte[] buffer)
    {
        TryOpenPort();
        // This returns the port's own byte count with no zero check. A timeout surfaces as the
        // TimeoutException that SerialPort throws once ReadTimeout elapses.
        return _port.Read(buffer, 0, buffer.Length);
    }

    public void Write(byte[] buffer)
    {
        TryOpenPort();
        // Pending input and output are cleared before sending, so a following Read does not pick
        // up stale bytes from an earlier exchange.
        Discard();
        _port.Write(buffer, 0, buffer.Length);
    }

    public void Discard()
    {
        TryOpenPort();
        _port.DiscardInBuffer();
        _port.DiscardOutBuffer();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && !_disposed)
        {
            // The flag is set before closing, so repeated calls do nothing. Errors from closing
            // are reported below rather than thrown.
            _disposed = true;

            try
            {
                _port.ErrorReceived -= OnErrorReceived;
                _port.Dispose();
            }
            catch (Exception e)
            {
                OnNotification(new Notification(e, string.Format(Resources.ErrorWhileDisposingPort0, _port.PortName)));
            }
        }

        base.Dispose(disposing);
    }
}

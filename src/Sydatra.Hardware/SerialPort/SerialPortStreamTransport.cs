using Sydatra.Hardware.Properties;
using RJCP.IO.Ports;

using ProduceHandshake = System.IO.Ports.Handshake;
using ProducedHandshake = RJCP.IO.Ports.Handshake;
using ProduceParity = System.IO.Ports.Parity;
using ProducedParity = RJCP.IO.Ports.Parity;
using ProduceStopBits = System.IO.Ports.StopBits;
using ProducedStopBits = RJCP.IO.Ports.StopBits;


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

    private static ProducedHandshake GetHandshake(ProduceHandshake handshake)
    {
        return handshake switch
        {
            ProduceHandshake.None => ProducedHandshake.None,
            ProduceHandshake.XOnXOff => ProducedHandshake.XOn,
            ProduceHandshake.RequestToSend => ProducedHandshake.Rts,
            ProduceHandshake.RequestToSendXOnXOff => ProducedHandshake.RtsXOn,
            _ => throw new ArgumentException($"Unsupported Handshake: {handshake}")
        };
    }

    private static ProducedParity GetParity(ProduceParity parity)
    {
        return parity switch
        {
            ProduceParity.None => ProducedParity.None,
            ProduceParity.Odd => ProducedParity.Odd,
            ProduceParity.Even => ProducedParity.Even,
            ProduceParity.Mark => ProducedParity.Mark,
            ProduceParity.Space => ProducedParity.Space,
            _ => throw new ArgumentException($"Unsupported Parity: {parity}"),
        };
    }

    private static ProducedStopBits GetStopBits(ProduceStopBits stopBits)
    {
        return stopBits switch
        {
            ProduceStopBits.None => ProducedStopBits.One,
            ProduceStopBits.One => ProducedStopBits.One,
            ProduceStopBits.Two => ProducedStopBits.Two,
            ProduceStopBits.OnePointFive => ProducedStopBits.One5,
            _ => throw new ArgumentException($"Unsupported StopBits: {stopBits}")
        };
    }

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
                OnNotification(new Notification(e, string.Format(Resources.ErrorWhileDisposingPort0, _port.PortName)));
            }
        }

        base.Dispose(disposing);
    }

    public int Read(byte[] buffer)
    {
        TryOpenPort();
        int length = _port.Read(buffer, 0, buffer.Length);
        if (length == 0)
            throw new TimeoutException();

        return length;
    }

    public void Write(byte[] buffer)
    {
        TryOpenPort();
        Discard();
        _port.Write(buffer, 0, buffer.Length);
    }
}

/*
 * Stand-in for the bill validator driver of the vendor library CashCode.Net (a CCNET serial
 * driver), which no registry serves: only the members Sydatra.Hardware calls. Instead of CCNET it
 * speaks a plain line protocol with the device at the far end of the port:
 *   device -> driver: "BILL <value>" (a bill is inserted), "CASSETTE <status>", "ERROR <code>";
 *   driver -> device: "ENABLE", "DISABLE", "STACK <value>", "RETURN <value>".
 * While listening, an inserted bill is rejected and returned if acceptance is disabled; otherwise
 * it raises BillStacking, and is stacked or returned as the subscribers' Cancel, AcceptBill or
 * RejectBill say; a stacked bill then raises BillReceived.
 */
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace CashCode.Net
{
    public class CashCodeBillValidator : IDisposable
    {
        private readonly SerialPort _port;
        private readonly TextWriter? _log;
        private readonly object _writeLock = new object();
        private Thread? _listener;
        private volatile bool _listening;
        private volatile bool _enabled;
        private bool? _accept;

        public CashCodeBillValidator(string portName, int baudRate, TextWriter? log)
        {
            _port = new SerialPort(portName, baudRate) { ReadTimeout = 100 };
            _log = log;
        }

        public event EventHandler<BillReceivedEventArgs>? BillReceived;
        public event EventHandler<BillStackingEventArgs>? BillStacking;
        public event EventHandler<BillCassetteEventArgs>? BillCassetteStatusEvent;
        public event EventHandler<BillExceptionEventArgs>? BillException;

        public int EnableBillValidator() => Command("ENABLE", true);

        public int DisableBillValidator() => Command("DISABLE", false);

        /// <summary>Stacks the bill in escrow whatever BillStacking's Cancel says.</summary>
        public void AcceptBill() => _accept = true;

        /// <summary>Returns the bill in escrow whatever BillStacking's Cancel says.</summary>
        public void RejectBill() => _accept = false;

        public void StartListening()
        {
            if (_listening)
                return;
            var r = Open();
            if (r != 0)
            {
                RaiseError(r);
                return;
            }
            _listening = true;
            _listener = new Thread(Listen) { IsBackground = true };
            _listener.Start();
        }

        public void StopListening()
        {
            _listening = false;
            if (_listener != null && _listener != Thread.CurrentThread)
                _listener.Join();
            _listener = null;
        }

        public void Dispose()
        {
            StopListening();
            _port.Dispose();
        }

        private int Open()
        {
            try
            {
                if (!_port.IsOpen)
                    _port.Open();
                return 0;
            }
            catch (Exception e)
            {
                _log?.WriteLine(e.Message);
                return CashCodeErroList.PortNotAvailable;
            }
        }

        private int Command(string command, bool enabled)
        {
            var r = Open();
            if (r != 0)
                return r;
            Send(command);
            _enabled = enabled;
            return 0;
        }

        private void Send(string line)
        {
            _log?.WriteLine("> " + line);
            lock (_writeLock)
                _port.Write(line + "\n");
        }

        private void Listen()
        {
            var line = new StringBuilder();
            while (_listening)
            {
                int b;
                try
                {
                    b = _port.ReadByte();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception e) when (e is IOException || e is InvalidOperationException)
                {
                    RaiseError(CashCodeErroList.PortNotAvailable);
                    return;
                }
                if (b != '\n')
                {
                    line.Append((char)b);
                    continue;
                }
                _log?.WriteLine("< " + line);
                var parts = line.ToString().Trim().Split(' ');
                line.Clear();
                try
                {
                    Handle(parts[0], parts.Length > 1 ? parts[1] : "");
                }
                catch (Exception e)
                {
                    BillException?.Invoke(this, new BillExceptionEventArgs(e.Message));
                }
            }
        }

        private void Handle(string what, string argument)
        {
            if (what == "BILL" && int.TryParse(argument, out var value))
                Insert(value);
            else if (what == "CASSETTE" && Enum.TryParse(argument, true, out BillCassetteStatus status))
                BillCassetteStatusEvent?.Invoke(this, new BillCassetteEventArgs(status));
            else if (what == "ERROR" && int.TryParse(argument, out var code))
                RaiseError(code);
            else
                RaiseError(CashCodeErroList.UnknownAnswer);
        }

        private void Insert(int value)
        {
            if (!_enabled)
            {
                BillReceived?.Invoke(this, new BillReceivedEventArgs(BillRecievedStatus.Rejected, value, CashCodeErroList.Instance.Errors[CashCodeErroList.Disabled]));
                Send("RETURN " + value);
                return;
            }
            _accept = null;
            var stacking = new BillStackingEventArgs(value);
            BillStacking?.Invoke(this, stacking);
            var stack = _accept ?? !stacking.Cancel;
            Send((stack ? "STACK " : "RETURN ") + value);
            if (stack)
                BillReceived?.Invoke(this, new BillReceivedEventArgs(BillRecievedStatus.Success, value, ""));
        }

        private void RaiseError(int code)
        {
            if (!CashCodeErroList.Instance.Errors.TryGetValue(code, out var message))
                message = code.ToString();
            BillException?.Invoke(this, new BillExceptionEventArgs(message));
        }
    }
}

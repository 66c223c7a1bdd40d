/*
 * Adapts a CashCode.Net validator on a serial port to IBillValidator. Connect creates a fresh
 * device object, hooks its four events and starts listening. Each device event is republished on
 * one of four Rx subjects, and OnNext calls subscribers synchronously inside the device's event
 * handler. Enable and Disable connect first if needed and turn non-zero result codes into
 * exceptions. Disconnect disables the device, stops it and releases it. Dispose then completes and
 * disposes the subjects.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.BillValidator
{
    using CashCode.Net;

    public class CashCodeBillValidator : HardwareBase, IBillValidator
    {
        /// <summary>
        /// Port and baud rate are kept so that every new device object from InitValidator uses the
        /// same settings.
        /// </summary>
        private string _port;
        private int _baudRate;
        private CashCode.Net.CashCodeBillValidator? _validator;
        /// <summary>
        /// Set at the start of Dispose so that a second call returns at once.
        /// </summary>
        private bool _disposed;

        public IObservable<BillReceived> BillReceivedObservable => _billReceived;
        public IObservable<BillStached> BillStachedObservable => _billStached;
        public IObservable<BillValidatorStatus> BillValitatorStatusObservable => _billValitatorStatus;
        public IObservable<BillValidatorException> BillValitatorExeptionObservable => _billValitatorExcepton;

        private Subject<BillReceived> _billReceived = new Subject<BillReceived>();
        private Subject<BillStached> _billStached = new Subject<BillStached>();
        private Subject<BillValidatorStatus> _billValitatorStatus = new Subject<BillValidatorStatus>();
        private Subject<BillValidatorException> _billValitatorExcepton = new Subject<BillValidatorException>();
        private CashCodeErroList _errorList = CashCodeErroList.Instance;

        public CashCodeBillValidator(string portName, int baudRate)
        {
            _port = portName;
            _baudRate = baudRate;
        }

        /// <summary>
        /// Result code 0 passes. Any other code throws with its text from the error table, and a
        /// code not in the table, say 7, throws with the message "7".
        /// </summary>
        private void Assert(int resultCode)
        {
            if (resultCode != 0)
            {
                if (!_errorList.Errors.TryGetValue(resultCode, out string? strError))
                {
                    strError = resultCode.ToString();
                }
                throw new BillValidatorException(strError);
            }
        }

        /// <summary>
        /// InitValidator releases any earlier device first, so calling Connect twice replaces the
        /// device instead of attaching a second set of handlers.
        /// </summary>
        public void Connect()
        {
            InitValidator();

            _validator!.StartListening();
        }

        /// <summary>
        /// Requires Connect first, because _validator is null until then.
        /// </summary>
        public void AcceptBill()
        {
            _validator!.AcceptBill();
        }

        public void RejectBill()
        {
            _validator!.RejectBill();
        }

        /// <summary>
        /// Connects on first use. A non-zero result from the device throws BillValidatorException.
        /// </summary>
        public void Enable()
        {
            if (_validator == null)
            {
                Connect();
            }

            Assert(_validator!.EnableBillValidator());
        }

        public void Disable()
        {
            if (_validator == null)
            {
                Connect();
            }

            Assert(_validator!.DisableBillValidator());
        }

        /// <summary>
        /// Does nothing when not connected. The finally block releases the device even if Disable
        /// throws, though StopListening is then skipped.
        /// </summary>
        public void Disconnect()
        {
            if (_validator == null)
            {
                return;
            }
            try
            {
                Disable();
                _validator!.StopListening();
            }
            finally
            {
                DisposeValidator();
            }
        }

        private void InitValidator()
        {
            DisposeValidator();
            _validator = new CashCode.Net.CashCodeBillValidator(_port, _baudRate, null);
            _validator.BillReceived += ValidatorBillReceived;
            _validator.BillStacking += ValidatorBillStacking;
            _validator.BillCassetteStatusEvent += BillCassetteStatusEvent;
            _validator.BillException += BillException;
        }

        /// <summary>
        /// Removes the handlers before disposing, so the released device no longer feeds the
        /// subjects.
        /// </summary>
        private void DisposeValidator()
        {
            if (_validator != null)
            {
                _validator.BillReceived -= ValidatorBillReceived;
                _validator.BillStacking -= ValidatorBillStacking;
                _validator.BillCassetteStatusEvent -= BillCassetteStatusEvent;
                _validator.BillException -= BillException;
                _validator.Dispose();
            }
            _validator = null;
        }

        /// <summary>
        /// When disposing, the subjects are completed in finally even if Disconnect throws, so
        /// subscribers still receive OnCompleted. The base class is disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            try
            {
                if (disposing)
                {
                    Disconnect();
                }
            }
            finally
            {
                if (disposing)
                {
                    _billReceived.OnCompleted();
                    _billStached.OnCompleted();
                    _billValitatorExcepton.OnCompleted();
                    _billValitatorStatus.OnCompleted();
                    _billReceived.Dispose();
                    _billStached.Dispose();
                    _billValitatorExcepton.Dispose();
                    _billValitatorStatus.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Success publishes the bill's value and Rejected publishes the reject reason as a status.
        /// Any other status is dropped.
        /// </summary>
        private void ValidatorBillReceived(object? Sender, BillReceivedEventArgs e)
        {
            if (e.Status == BillRecievedStatus.Success)
            {
                _billReceived.OnNext(new BillReceived(e.Value));
            }
            else
            if (e.Status == BillRecievedStatus.Rejected)
            {
                _billValitatorStatus.OnNext(new BillValidatorStatus(e.RejectedReason));
            }
        }

        /// <summary>
        /// Hold is forced to true before publishing. A subscriber decides by setting Cancel during
        /// its OnNext, and that value is copied back to the device after OnNext returns, so the
        /// decision has to be synchronous. With no subscriber, Cancel stays as the device set it.
        /// </summary>
        private void ValidatorBillStacking(object? Sender, BillStackingEventArgs e)
        {
            e.Hold = true;
            var billStached = new BillStached(e.Value, e.Cancel, e.Hold);
            _billStached.OnNext(billStached);
            e.Cancel = billStached.Cancel;
        }

        private void BillCassetteStatusEvent(object? Sender, BillCassetteEventArgs e)
        {
            _billValitatorStatus.OnNext(new BillValidatorStatus(e.Status.ToString()));
        }

        /// <summary>
        /// Device errors are published as values, not raised through OnError, so the error stream
        /// stays open after the first error.
        /// </summary>
        private void BillException(object? Sender, BillExceptionEventArgs e)
        {
            _billValitatorExcepton.OnNext(new BillValidatorException(e.Message));
        }
    }
}

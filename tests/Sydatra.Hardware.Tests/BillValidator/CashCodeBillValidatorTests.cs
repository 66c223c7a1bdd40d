/*
 * Drives the CashCode bill validator driver against a device stub opened on the same port name, so
 * the test can play the validator. It reads each newline-ended command the driver sends and writes
 * newline-ended events back. What reaches the driver's observables (received, stacked, status and
 * error streams) is compared with the expected sequences. Further tests cover a port with no
 * device, disposing without connecting, losing the device while enabled, and a factory given
 * another driver type.
 */
using System.Collections.Concurrent;
using System.Text;
using Sydatra.Hardware.BillValidator;
using Sydatra.Hardware.Properties;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.BillValidator
{
    public class CashCodeBillValidatorTests
    {
        private sealed class Settings : IBillValidatorSettings
        {
            /// <summary>
            /// Each test sets Port to the name its device stub was opened with; the baud rate is
            /// fixed and the driver is CashCode unless a test sets it.
            /// </summary>
            public string Port { get; set; } = "";
            public int BaudRate => 9600;
            public BillValidatorDriver Driver { get; set; } = BillValidatorDriver.CashCode;
        }

        private static string ReadLine(PtyDevice device)
        {
            // The read runs on a task so that a command that never comes fails the test after five
            // seconds instead of blocking it forever.
            var read = Task.Run(() =>
            {
                var line = new StringBuilder();
                // Bytes are taken one at a time as characters up to the newline, which is dropped,
                // so "ENABLE\n" gives "ENABLE".
                for (var b = device.ReadByte(); b != '\n'; b = device.ReadByte())
                    line.Append((char)b);
                return line.ToString();
            });
            Assert.True(read.Wait(5000), "the device got no command");
            return read.Result;
        }

        private static void WriteLine(PtyDevice device, string line) => device.Write(Encoding.ASCII.GetBytes(line + "\n"));

        [Fact]
        public void AcceptsStacksAndReturnsBills()
        {
            using var device = new PtyDevice("COM40");
            // The driver is created before Connect and Enable, and it talks to the stub opened
            // above on COM40.
            var validator = new CashCodeBillValidatorFactory().Create(new Settings { Port = "COM40" });
            var received = new ConcurrentQueue<int>();
            var stached = new ConcurrentQueue<int>();
            var statuses = new ConcurrentQueue<string>();
            var errors = new ConcurrentQueue<string>();
            validator.BillReceivedObservable.Subscribe(b => received.Enqueue(b.Value));
            // The stacked handler decides each bill: setting Cancel for 1000 and calling
            // RejectBill for 50 both make the driver answer RETURN, so only 100 and 500 reach the
            // received stream.
            validator.BillStachedObservable.Subscribe(b =>
            {
                stached.Enqueue(b.Value);
                b.Cancel = b.Value == 1000;
                if (b.Value == 50)
                    validator.RejectBill();
            });
            validator.BillValitatorStatusObservable.Subscribe(s => statuses.Enqueue(s.Status));
            validator.BillValitatorExeptionObservable.Subscribe(e => errors.Enqueue(e.Message));

            validator.Connect();
            validator.Enable();
            Assert.Equal("ENABLE", ReadLine(device));
            // Each BILL line must be answered before the next is written, because ReadLine is
            // matched to the bill just sent.
            foreach (var (bill, answer) in new[] { (100, "STACK 100"), (500, "STACK 500"), (1000, "RETURN 1000"), (50, "RETURN 50") })
            {
                WriteLine(device, "BILL " + bill);
                Assert.Equal(answer, ReadLine(device));
            }
            // These two events get no command back; they only show up later in the status and
            // error streams.
            WriteLine(device, "CASSETTE Removed");
            WriteLine(device, "ERROR 67");
            validator.Disable();
            Assert.Equal("DISABLE", ReadLine(device));
            // After Disable a bill offered by the device is returned, not stacked, and it raises
            // no stacked event.
            WriteLine(device, "BILL 200");
            Assert.Equal("RETURN 200", ReadLine(device));
            // Disconnect sends DISABLE once more, so the stub must read it before the driver is
            // disposed.
            validator.Disconnect();
            Assert.Equal("DISABLE", ReadLine(device));
            validator.Dispose();

            Assert.Equal(new[] { 100, 500 }, received);
            Assert.Equal(new[] { 100, 500, 1000, 50 }, stached);
            // The cassette event gives its text as a status; the second status is the one
            // published on Disable.
            Assert.Equal(new[] { "Removed", "Приём купюр запрещён" }, statuses);
            Assert.Equal(new[] { "Купюра застряла в приёмнике" }, errors);
        }

        [Fact]
        public void EnableWithoutDeviceThrowsTheDriverError()
        {
            // No device stub is opened on COM49, so Enable cannot reach a device.
            var validator = new CashCodeBillValidatorFactory().Create(new Settings { Port = "COM49" });
            var errors = new List<string>();
            validator.BillValitatorExeptionObservable.Subscribe(e => errors.Add(e.Message));

            var error = Assert.Throws<BillValidatorException>(validator.Enable);

            Assert.Equal("Порт купюроприёмника недоступен", error.Message);
            // The same failure is both thrown and published on the exception stream.
            Assert.Equal(new[] { error.Message }, errors);
        }

        [Fact]
        public void DisposeWithoutConnectOpensNoPort()
        {
            var validator = new CashCodeBillValidatorFactory().Create(new Settings { Port = "COM49" });
            var completed = false;
            // The test checks that Dispose completes the exception stream even though Connect was
            // never called.
            validator.BillValitatorExeptionObservable.Subscribe(e => { }, () => completed = true);

            validator.Dispose();

            Assert.True(completed);
        }

        [Fact]
        public void DisconnectReleasesTheDriverWhenTheDeviceIsGone()
        {
            var device = new PtyDevice("COM41");
            var validator = new CashCodeBillValidatorFactory().Create(new Settings { Port = "COM41" });
            var completed = false;
            validator.BillValitatorExeptionObservable.Subscribe(e => { }, () => completed = true);
            validator.Enable();
            Assert.Equal("ENABLE", ReadLine(device));
            device.Dispose();

            // Once the device end is gone, Disconnect may throw any exception; Dispose must still
            // complete the stream afterwards.
            Assert.ThrowsAny<Exception>(validator.Disconnect);
            validator.Dispose();

            Assert.True(completed);
        }

        [Fact]
        public void DisposeCompletesTheStreamsWhenTheDeviceIsGone()
        {
            var device = new PtyDevice("COM42");
            var validator = new CashCodeBillValidatorFactory().Create(new Settings { Port = "COM42" });
            var completed = false;
            validator.BillValitatorExeptionObservable.Subscribe(e => { }, () => completed = true);
            validator.Enable();
            Assert.Equal("ENABLE", ReadLine(device));
            device.Dispose();

            // Record.Exception swallows whatever Dispose throws, since only the stream's
            // completion is checked.
            Record.Exception(validator.Dispose);

            Assert.True(completed);
        }

        [Fact]
        public void FactoryLeavesOtherDriversAlone()
        {
            Assert.Throws<NotSupportedException>(() => new CashCodeBillValidatorFactory().Create(new Settings { Driver = BillValidatorDriver.Virtual }));
        }
    }
}

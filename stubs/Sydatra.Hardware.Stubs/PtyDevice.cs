/*
 * Stand-in for the cable to a serial device: a socat pseudo-terminal pair whose one end is linked
 * as ./COM{n} in the working directory (Mono opens "COM7" as that file) and whose other end the
 * device stand-in reads and writes. Opening the port end needs the pty shim (stubs/native/ptyshim.c)
 * in LD_PRELOAD.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Sydatra.Hardware.Stubs
{
    public class PtyDevice : IDisposable
    {
        private readonly Process _socat;

        public PtyDevice(string portName)
        {
            PortName = portName;
            File.Delete(portName);
            File.Delete(portName + ".device");
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={portName} pty,raw,echo=0,link={portName}.device")
            {
                UseShellExecute = false
            });
            for (var i = 0; i < 100 && !(File.Exists(portName) && File.Exists(portName + ".device")); i++)
                Thread.Sleep(50);
            Input = new FileStream(portName + ".device", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            Output = new FileStream(portName + ".device", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        public string PortName { get; }

        /// <summary>The device end of the line: what the port sent.</summary>
        public FileStream Input { get; }

        /// <summary>The device end of the line: what the port will receive.</summary>
        public FileStream Output { get; }

        public byte ReadByte()
        {
            var b = Input.ReadByte();
            if (b < 0)
                throw new EndOfStreamException();
            return (byte)b;
        }

        public void Write(params byte[] data)
        {
            Output.Write(data, 0, data.Length);
            Output.Flush();
        }

        public void Dispose()
        {
            if (!_socat.HasExited)
                _socat.Kill();
            _socat.WaitForExit();
            try
            {
                Input.Dispose();
                Output.Dispose();
            }
            catch (IOException)
            {
                // Mono: a device thread's read that was waiting on the line may still hold its handle
            }
        }
    }
}

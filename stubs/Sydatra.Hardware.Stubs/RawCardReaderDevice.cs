/*
 * Stand-in for a contactless card reader that streams each card it sees over serial, on the far
 * end of a pty (PtyDevice): STX, the card number in ASCII hex, CR LF, ETX.
 */
using System.Linq;
using System.Text;

namespace Sydatra.Hardware.Stubs
{
    public sealed class RawCardReaderDevice : IDisposable
    {
        private readonly PtyDevice _line;

        public RawCardReaderDevice(string portName)
        {
            _line = new PtyDevice(portName);
        }

        /// <summary>A card is brought to the reader.</summary>
        public void Present(byte[] uid)
        {
            var text = string.Concat(uid.Select(b => b.ToString("X2"))) + "\r\n";
            _line.Write(new byte[] { 0x02 }.Concat(Encoding.ASCII.GetBytes(text)).Concat(new byte[] { 0x03 }).ToArray());
        }

        public void Dispose() => _line.Dispose();
    }
}

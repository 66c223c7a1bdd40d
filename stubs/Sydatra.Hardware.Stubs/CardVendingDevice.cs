/*
 * Stand-in for a card vending dispenser on a serial line framed 8E1. The host sends 0x01 and one
 * command character; the device answers one byte. '7' status: 0x22 ready, 0x23 empty, 0x24 card
 * jam; 'B' give a card out: 'P' done, 'K' failed; '@' reset: 'P' done, 'K' failed (a jam stays).
 * Like the device, it hears nothing when the port is not framed 8E1: it reads the port's line
 * settings with stty.
 */
using System.Diagnostics;

namespace Sydatra.Hardware.Stubs
{
    public class CardVendingDevice : CardDispenserDevice
    {
        public CardVendingDevice(string portName) : base(portName)
        {
        }

        private bool Framed8E1()
        {
            var stty = Process.Start(new ProcessStartInfo("stty", $"-F {Line.PortName} -a")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            var settings = stty.StandardOutput.ReadToEnd().Split(' ', ';', '\n');
            stty.WaitForExit();
            return new[] { "cs8", "parenb", "-parodd", "-cstopb" }.All(settings.Contains);
        }

        protected override void Serve()
        {
            if (Line.ReadByte() != 0x01)
                return;
            var command = Line.ReadByte();
            if (!Framed8E1())
                return;
            byte reply;
            lock (Sync)
            {
                switch ((char)command)
                {
                    case '7':
                        reply = (byte)(Jammed ? 0x24 : Stacker.Count == 0 ? 0x23 : 0x22);
                        break;
                    case 'B':
                        reply = (byte)(Feed(Position.Mouth) ? 'P' : 'K');
                        break;
                    case '@':
                        reply = (byte)(Jammed ? 'K' : 'P');
                        break;
                    default:
                        return;
                }
            }
            Line.Write(reply);
        }
    }
}

/*
 * Stand-in for a card vending dispenser on a serial line framed 8E1. The host sends 0x01 and one
 * command character; the device answers one byte. '7' status: 0x22 ready, 0x23 empty, 0x24 card
 * jam; 'B' give a card out: 'P' done, 'K' failed; '@' reset: 'P' done, 'K' failed (a jam stays).
 * A pty carries no parity (Linux clears PARENB on it), so the framing itself is not checked here.
 */

namespace Sydatra.Hardware.Stubs
{
    public class CardVendingDevice : CardDispenserDevice
    {
        public CardVendingDevice(string portName) : base(portName)
        {
        }

        protected override void Serve()
        {
            if (Line.ReadByte() != 0x01)
                return;
            var command = Line.ReadByte();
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

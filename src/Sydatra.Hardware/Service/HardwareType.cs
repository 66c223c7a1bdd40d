/*
 * Device categories handled by the hardware service; CardReader is 0, so it is the default.
 */
using Sydatra;

namespace Sydatra.Hardware.Service
{
    public enum HardwareType
    {
        CardReader,
        Printer,
        BillValidator,
        Processing,
        PosDisplay,
        Dispenser
    }
}

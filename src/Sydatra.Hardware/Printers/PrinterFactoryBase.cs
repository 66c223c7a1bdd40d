/*
 * Base of the factories that create a printer from its settings.
 */
namespace Sydatra.Hardware.Printers
{
    public abstract class PrinterFactoryBase : HardwareFactoryBase<IPrinterSettings, IPrinter>
    {
    }
}

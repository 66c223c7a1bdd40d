/*
 * Chooses and builds the IPrinter implementation for a settings object by its DriverType, passing
 * each printer only the shared services it uses. CanCreate lists exactly the driver types that
 * CreateInternal has a branch for. A type added to one must therefore be added to the other, or
 * CreateInternal throws ArgumentException. Proxy settings are built recursively: the check printer
 * comes from Create on its own nested settings.
 */
using Sydatra.Hardware.Printers.PortImpl;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Фабрика принтеров
    /// </summary>
    public class PrinterFactory : PrinterFactoryBase
    {
        /// <summary>
        /// Passed only to the Atol10, Atol, AtolVirtualCheck, Port, Shtrih and Tremol printers.
        /// </summary>
        private readonly ICashier _cashier;
        /// <summary>
        /// _localStorage and _renderer are used only when building a ProxyPrinter.
        /// </summary>
        private readonly ILocalStorage _localStorage;
        private readonly ITextDocumentRenderer _printerDocumentRenderer;
        private readonly ICheckRenderer _renderer;

        public PrinterFactory(ICashier cashier, ILocalStorage localStorage, ICheckRenderer renderer, 
			ITextDocumentRenderer printerDocumentRenderer)
        {
            _cashier = cashier;
            _localStorage = localStorage;
            _renderer = renderer;
            _printerDocumentRenderer = printerDocumentRenderer;
        }

        /// <summary>
        /// Returns true for exactly the eleven driver types handled in CreateInternal, and false
        /// for everything else.
        /// </summary>
        public override bool CanCreate(IPrinterSettings settings)
        {
            switch (settings.Driver)
            {
                case DriverType.Virtual:
                case DriverType.Zebra:
                case DriverType.Proxy:
                case DriverType.Port:
                case DriverType.Shtrih:
                case DriverType.RS232Ticket:
                case DriverType.Svelta:
                case DriverType.AtolOnline:
                case DriverType.AtolVirtualCheck:
                case DriverType.PortV3:
                case DriverType.Tremol:
                    return true;
                default:
                    return false;
            }
        }

        protected override IPrinter CreateInternal(IPrinterSettings settings)
        {
            if (settings.Driver == DriverType.AtolOnline)
            {
                // Prefers Atol10Printer when its driver is installed and falls back to AtolPrinter
                // otherwise; the out value from the check is ignored.
                if (Atol10Printer.IsDriverInstalled(out _))
                {
                    return new Atol10Printer(_printerDocumentRenderer, settings, _cashier);
                }

                return new AtolPrinter(_printerDocumentRenderer, settings, _cashier);
            }

            if (settings.Driver == DriverType.Zebra)
            {
                return new ZebraPrinter(_printerDocumentRenderer, settings);
            }

            if (settings.Driver == DriverType.RS232Ticket)
            {
                return new RS232TicketPrinter(_printerDocumentRenderer, settings);
            }

            if (settings.Driver == DriverType.Svelta)
            {
                return new SveltaPrinter(_printerDocumentRenderer, settings);
            }

            if (settings.Driver == DriverType.Virtual)
            {
                return new VirtualPrinter(settings.ErrorChance, _printerDocumentRenderer);
            }

            if (settings.Driver == DriverType.AtolVirtualCheck)
            {
                return new AtolVirtualCheckPrinter(_printerDocumentRenderer, settings, _cashier);
            }

            // Port and PortV3 share PortPrinter and differ only in the wrapper factory it calls to
            // build its driver.
            if (settings.Driver == DriverType.Port)
            {
                return new PortPrinter(_printerDocumentRenderer, settings, _cashier, PortV1.Factory);
            }

            if (settings.Driver == DriverType.PortV3)
            {
                return new PortPrinter(_printerDocumentRenderer, settings, _cashier, PortV3.Factory);
            }

            if (settings.Driver == DriverType.Shtrih)
            {
                return new ShtrihPrinter(_printerDocumentRenderer, settings, _cashier);
            }
            if (settings.Driver == DriverType.Tremol)
            {
                return new TremolPrinter(_printerDocumentRenderer, settings, _cashier);
            }

            // RemotePrinterSettings and CheckPrinterSettings are assumed non-null for a proxy. The
            // check printer is created through Create on its nested settings, so it may be any
            // supported type.
            if (settings.Driver == DriverType.Proxy)
            {
                return new ProxyPrinter(new HostPrinter(_printerDocumentRenderer, settings.RemotePrinterSettings!),
                    Create(settings.CheckPrinterSettings!), _localStorage, _renderer, settings.WidhtCheck);
            }

            // Reached only for a driver type that CanCreate rejects.
            throw new ArgumentException();
        }
    }
}

using Sydatra.Hardware.Printers.PortImpl;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Фабрика принтеров
    /// </summary>
    public class PrinterFactory : PrinterFactoryBase
    {
        private readonly ICashier _cashier;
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

        public override bool CanCreate(IPrinterSettings settings)
        {
            switch (settings.Driver)
            {
                case DriverType.SHTRIH_FPTR_10:
                case DriverType.VIRTUAL:
                case DriverType.TregComputer:
                case DriverType.PrinterProxy:
                case DriverType.PORT_V1:
                case DriverType.SHTRIH_FPTR_2:
                case DriverType.RS232:
                case DriverType.Svelta:
                case DriverType.ATOL_FPTR_10:
                case DriverType.VirtualCheck:
                case DriverType.PORT_V3:
                case DriverType.TREMOL_F:
                    return true;
                case DriverType.SHTRIH_FPTR_55:
                case DriverType.PREPAYMENT:
                case DriverType.WinPos:
                    return false;
                default:
                    return false;
            }
        }

        protected override IPrinter CreateInternal(IPrinterSettings settings)
        {
            if (settings.Driver == DriverType.ATOL_FPTR_10)
            {
                if (Atol10Printer.IsDriverInstalled(out _))
                {
                    return new Atol10Printer(_printerDocumentRenderer, settings, _cashier);
                }

                return new AtolPrinter(_printerDocumentRenderer, settings, _cashier);
            }

            if (settings.Driver == DriverType.TregComputer)
            {
                return new ZebraPrinter(_printerDocumentRenderer, settings);
            }

            if (settings.Driver == DriverType.RS232)
            {
                return new RS232TicketPrinter(_printerDocumentRenderer, settings);
            }

            if (settings.Driver == DriverType.Svelta)
            {
                return new SveltaPrinter(_printerDocumentRenderer, settings);
            }

            if (settings.Driver == DriverType.VIRTUAL)
            {
                return new VirtualPrinter(settings.ErrorChance, _printerDocumentRenderer);
            }

            if (settings.Driver == DriverType.VirtualCheck)
            {
                return new AtolVirtualCheckPrinter(_printerDocumentRenderer, settings, _cashier);
            }

            if (settings.Driver == DriverType.PORT_V1)
            {
                return new PortPrinter(_printerDocumentRenderer, settings, _cashier, PortV1.Factory);
            }

            if (settings.Driver == DriverType.PORT_V3)
            {
                return new PortPrinter(_printerDocumentRenderer, settings, _cashier, PortV3.Factory);
            }

            if (settings.Driver == DriverType.SHTRIH_FPTR_2)
            {
                return new ShtrihPrinter(_printerDocumentRenderer, settings, _cashier);
            }
            if (settings.Driver == DriverType.TREMOL_F)
            {
                return new TremolPrinter(_printerDocumentRenderer, settings, _cashier);
            }

            if (settings.Driver == DriverType.PrinterProxy)
            {
                return new ProxyPrinter(new HostPrinter(_printerDocumentRenderer, settings.RemotePrinterSettings!),
                    Create(settings.CheckPrinterSettings!), _localStorage, _renderer, settings.WidhtCheck);
            }

            throw new ArgumentException();
        }
    }
}

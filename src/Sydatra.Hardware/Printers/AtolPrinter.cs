/*
 * Declares the fields every part of AtolPrinter shares: the late-bound driver object, the printer
 * settings, the cashier and the _ffd100 flag.
 */
using System.Runtime.Versioning;
using Microsoft.Extensions.Localization;
using Atol.Drivers10.Fptr;
using Microsoft.Extensions.DependencyInjection;

namespace Sydatra.Hardware.Printers;

public partial class AtolPrinter : TextPrinterBase
{
    private dynamic? _driver;
    private readonly IPrinterSettings _settings;
    private readonly ICashier _cashier;
    private bool _ffd100;
}

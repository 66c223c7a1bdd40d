/*
 * Holds the state shared by the partial class: the cached driver object, the injected settings and
 * cashier, device flags and the current check type.
 */
namespace Sydatra.Hardware.Printers;

using QRCoder;

public partial class ShtrihPrinter : TextPrinterBase
{
	private dynamic _driver;
	private readonly IPrinterSettings _settings;
	private readonly ICashier _cashier;
	private bool _isPayOnline;
	private bool _ffd12;
	private bool _isKZ;

	public CheckType _checkType { get; set; }

	public override bool SupportsPackPrinting => false;
	public override bool KeepAlive => false;
}

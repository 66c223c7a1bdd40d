/*
 * Drives a fiscal printer through an IPortWrapper built by the injected factory, turning check,
 * cash, report and free-text requests into driver calls. Every request goes through the Driver
 * property, which reuses the cached wrapper while it passes a connection check and otherwise
 * builds, initialises and connects a new one. After each driver operation AssertResult reads the
 * wrapper's ResultCode, and a nonzero code cancels any open document and becomes a
 * PrinterException. CancelCheckIfOpen runs before most operations, so a document left open by an
 * earlier failure does not block the next one.
 */
using Sydatra.Hardware.Printers.PortImpl;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers;

public sealed class PortPrinter : TextPrinterBase
{
    private readonly Func<IPortWrapper> _factory;
	private readonly IPrinterSettings _settings;
	private readonly ICashier _cashier;
    /// <summary>
    /// Cached wrapper shared by all calls. Only AssertResult and Dispose read it directly, so they
    /// never trigger a reconnect.
    /// </summary>
    private IPortWrapper? _driver;

    /// <summary>
    /// Each read costs a CheckConnection round trip, so a method that touches Driver several times
    /// checks the link several times. A wrapper that answers with a nonzero code or throws is
    /// disconnected and replaced. An exception other than PrinterException during creation is
    /// wrapped with code 0, and the inner exception is kept.
    /// </summary>
    private IPortWrapper Driver
    {
        get
        {
            try
            {
                if (_driver != null)
                {
                    _driver.CheckConnection();
                    if (_driver.ResultCode == 0) return _driver;
                    _driver.Disconnect();
                }				
            }
            catch 
            {
                _driver?.Disconnect();
                _driver = null;
            }

            try
            {
                _driver = _factory();

                _driver.Init();

                // Only the Rs232 connection type is handled; any other type fails here, and the
                // catch below passes that PrinterException through unchanged.
                if (_settings.Connection == ConnectionType.Rs232)
                {
                    _driver.Connect(_settings.Port.GetPortNumber(), _settings.BaudRate);
                }
                else
                {
                    throw new PrinterException($"{Resources.Printer_Port} {Resources.AtolPrinter_Driver_Unsupported_connection_type__}{_settings.Connection}");
                }

                return _driver;
            }
            catch (PrinterException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new PrinterException(0, $"{Resources.AtolPrinter_Driver_Unable_to_create_printer_driver__}{e.Message}", e);
            }
        }
    }

    internal PortPrinter(ITextDocumentRenderer renderer, IPrinterSettings settings, ICashier cashier, Func<IPortWrapper> factory) : base(renderer)
    {
        _settings = settings;
        _cashier = cashier;
        _factory = factory;
    }

    public override Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price, decimal discount, int section, Vat vat, EntryType entryType, PaymentMode paymentMode, string inn, AgentType? agent, string principleName, string principlePhone, string comment, string markingCode)
    {
        Driver.FiscalTransactionsStatus(out var state);

        // A zero price is sent as unit price 1 with a discount equal to the quantity, so price 0
        // and quantity 3 go out as price 1, quantity 3, discount 3. The section is shifted by one,
        // so section 0 is sent as 1.
        Driver.RegisterSale(text, Convert.ToByte(GetVatChar(vat)), Convert.ToDouble(price == 0 ? 1 : price), Convert.ToDouble(quantity), Convert.ToByte('4'), price == decimal.Zero ? (double)(1 * quantity) : Convert.ToDouble(discount), section + 1);
        AssertResult(Resources.AtolPrinter_AddCheckEntryFfd100_AddingCheckEntry);

        // The comment is printed as fiscal text inside the open check, after the entry it belongs
        // to.
        if (!string.IsNullOrWhiteSpace(comment))
        {
            PrintLines(comment, true);
        }

        // The marking code is not checked with the device; it is echoed back with status None.
        return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
    }

    public override Task<ValidateMarking> ValidateMarkAsync(string markingCode)
    {
        return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
    }

    /// <summary>
    /// Only Vat5, VatFives3 and VatSevens3 have device codes. Any other rate cancels the open check
    /// before throwing, so the device is not left mid-document.
    /// </summary>
    private char GetVatChar(Vat vat)
    {
        switch (vat)
        {
            case Vat.Vat5:
                return '1';
            case Vat.VatFives3:
                return '2';
            case Vat.VatSevens3:
                return '3';
            default:
                CancelCheckIfOpen();
                throw new PrinterException($"{Resources.Printer_Port} {Resources.UnsupportedVat}");
        }
    }

    public override Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string header, string contact, string organizationName, string organizationInn, bool printCkeck)
    {
        // Clears any document left open so the new check starts from a clean device state.
        CancelCheckIfOpen();

        // A blank cashier identity is sent as number 1 and name "1". Otherwise the identity must
        // parse as an int, or int.Parse throws FormatException before anything is opened.
        Driver.OpenFiscalInv(string.IsNullOrWhiteSpace(_cashier.Identity) ? 1 : int.Parse(_cashier.Identity),
            string.IsNullOrWhiteSpace(_cashier.Identity) ? "1" : _cashier.Identity,
            1,
            Convert.ToByte(GetCharCheckType(checkType)));
        AssertResult(Resources.AtolPrinter_BeginCheck_OpeningCheck);

        if (!string.IsNullOrWhiteSpace(header))
        {
            PrintLines(header, true);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Any type other than Return, including unknown values, is opened as a sale ('0').
    /// </summary>
    private char GetCharCheckType(CheckType checkType)
    {
        switch (checkType)
        {
            case CheckType.Sell:
                return '0';
            case CheckType.Return:
                return '1';
            default:
                return '0';
        }
    }

    public override Task CashInAsync(decimal sum)
    {
        CancelCheckIfOpen();

        // '0' selects cash income here; CashOutAsync passes '1' for cash out.
        Driver.ParishOrConsumption(Convert.ToByte('0'), Convert.ToDouble(sum));
        AssertResult(Resources.AtolPrinter_CashIn_CashIncome);

        return Task.CompletedTask;
    }

    public override Task CashOutAsync(decimal sum)
    {
        CancelCheckIfOpen();

        Driver.ParishOrConsumption(Convert.ToByte('1'), Convert.ToDouble(sum));
        AssertResult(Resources.AtolPrinter_CashOut_CashOut);

        return Task.CompletedTask;
    }

    public override Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays)
    {
        // Payments of the same type are merged first, so Cash 100 and Cash 50 become one Cash 150,
        // and each type is totalled once.
        pays = pays.GroupBy(p => p.Type).Select(g => new Pay(g.Sum(x => x.Amount), g.Key)).ToArray();

	    // The footer goes into the fiscal document before the payment totals are registered.
	    PrintLines(footer, true);
        foreach (var p in pays.OrderByDescending(x => x.Type))
        {
            // Cash maps to '0', Electronic to '1' and Credit to '2'. For any other type,
            // MapPaymentType throws a plain Exception.
            Driver.Total(Convert.ToByte(GetPayType(MapPaymentType(p.Type))), Convert.ToDouble(p.Amount));
            AssertResult(string.Format(Resources.AtolPrinter_CloseCheck_PayngWithType0AndAmount1, MapPaymentType(p.Type), p.Amount));
        }

        // With no payments, a zero total of type '0' is still registered before closing.
        if (pays.Length == 0)
        {
            Driver.Total(Convert.ToByte('0'), 0);
        }

        // The check number and document number are read while the check is still open, before
        // CloseFiscalInv.
        Driver.FiscalTransactionsStatus(out _, out var checkNumber, out var fd);
        Driver.CloseFiscalInv();
        AssertResult(Resources.AtolPrinter_CloseCheck_ClosingCheck);

        Driver.ReadDeviceInfo1(out var printerNumber, out var regPrinterNumber, out var inn);

        Driver.GetDateTime(out var datetime);
        // If the device date cannot be parsed, local machine time is used instead.
        if (!DateTime.TryParse(datetime, out var dt))
        {
            dt = DateTime.Now;
        }

        // ShiftNumber is returned as 0, and Fp and Fn as empty strings, because none of them is
        // read from the device.
        return Task.FromResult(new CheckData
        {
            PrinterNumber = printerNumber,
            CheckNumber = checkNumber,
            ShiftNumber = 0,
            Fd = fd,
            Fp = "",
            RegPrinterNumber = regPrinterNumber,
            Inn = inn,
            Fn = "",
            DateAndTime = dt
        });
    }

    private int MapPaymentType(CheckPaymentType paymentType)
    {
        switch (paymentType)
        {
            case CheckPaymentType.Cash:
                return 0;
            case CheckPaymentType.Electronic:
                return 1;
            case CheckPaymentType.Credit:
                return 2;
            default:
                throw new Exception(Resources.UnsupportedPayType);
        }
    }

    private char GetPayType(int payType)
    {
        switch (payType)
        {
            case 0://Cash
                return '0';
            case 1:
                return '1';
            case 2:
                return '2';
            case 3:
                return '3';
            default:
                throw new PrinterException($"{Resources.Printer_Port} {Resources.UnsupportedPayType}");
        }
    }

    /// <summary>
    /// Uses the field rather than Driver, so disposing never opens a new connection just to close
    /// it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        _driver?.Disconnect();
    }

    public override Task OpenSessionAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Splits on CRLF before CR and LF, so a Windows line break yields one line. Empty lines are
    /// kept and everything is left-aligned. Null or empty input prints nothing.
    /// </summary>
    private void PrintLines(string lines, bool fiscal)
    {
        if (!string.IsNullOrEmpty(lines))
        {
            PrintLinesInternal(lines.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), Alignment.Left, fiscal);
        }
    }

    public override Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
    {
        // The status read here drives both checks below. Opened leaves the current document
        // untouched, None or ServiceTransactionClosed opens a new service document, and any other
        // status is cancelled without opening one.
        Driver.FiscalTransactionsStatus(out var status, out _, out _);
        if (status != (int)FiscalTransactionStatus.Opened)
        {
            CancelCheckIfOpen();
        }

        if (status is ((int)FiscalTransactionStatus.ServiceTransactionClosed) or ((int)FiscalTransactionStatus.None))
        {
            Driver.OpenServiceInv();
        }

        // Checks the last driver call, which is OpenServiceInv when a service document was opened.
        AssertResult(Resources.AtolPrinter_BeginCheck_CreatingDocument);

        PrintLinesInternal(lines, alignment, false);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Unknown alignment values fall back to left ('0').
    /// </summary>
    private void PrintLinesInternal(IEnumerable<string> lines, Alignment alignment, bool fiscal)
    {
        var alignChar = '0';
        switch (alignment)
        {
            case Alignment.Left:
                alignChar = '0';
                break;
            case Alignment.Center:
                alignChar = '1';
                break;
            case Alignment.Right:
                alignChar = '2';
                break;
        }

        var align = Convert.ToByte(alignChar);

        foreach (var line in lines)
        {
            if (fiscal)
            {
                Driver.PrintFreeTextInFiscalInv(line, align);
            }
            else
            {
                Driver.PrintFreeTextInServiceInv(line, align);
            }
            // Each line is asserted, so the first failing line stops printing and cancels the open
            // document.
            AssertResult(Resources.AtolPrinter_PrintLinesInternal_PrintingLine);
        }
    }

    /// <summary>
    /// Feeds paper before the code and, through FeedAsync, again after it.
    /// </summary>
    public override Task PrintQrCodeAsync(string qr)
    {
        Driver.FeedPaper(2);
        Driver.PrintBarCode((byte)'4', qr, 6);
        AssertResult(Resources.AtolPrinter_PrintQrCode_PrintingBarcode);

        return FeedAsync();
    }

    public override Task ReadyAsync()
    {
        CancelCheckIfOpen();
        return Task.CompletedTask;
    }

    public override Task ReportAsync(ReportType report)
    {
        CancelCheckIfOpen();

        // Report types other than X and Z only cancel an open check and print nothing.
        if (report == ReportType.X)
        {
            Driver.PrintReport(Convert.ToByte('X'));
            AssertResult(Resources.AtolPrinter_Report_PrintingXReport);
        }

        if (report == ReportType.Z)
        {
            Driver.PrintReport(Convert.ToByte('Z'));
            AssertResult(Resources.AtolPrinter_Report_PrintingZReport);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Reads _driver directly, because going through Driver would run CheckConnection and overwrite
    /// the ResultCode being checked.
    /// </summary>
    private void AssertResult(string reason)
    {
        if (_driver == null)
        {
            throw new InvalidOperationException("Create Port printer driver before calling any methods");
        }

        if (_driver.ResultCode == 0)
        {
            return;
        }

        // The code and description are captured before CancelCheckIfOpen, whose own driver calls
        // would replace them.
        var code = _driver.ResultCode;
        var description = _driver.ResultCodeDescription;

        CancelCheckIfOpen();

        throw new PrinterException(code, $"{Resources.Printer_Port} {reason}: [{code}] {description}");
    }

    /// <summary>
    /// Any status except None and ServiceTransactionClosed is treated as an open document, which is
    /// cancelled and then closed.
    /// </summary>
    private void CancelCheckIfOpen()
    {
        Driver.FiscalTransactionsStatus(out var status, out _, out _);
        if (status != (int)FiscalTransactionStatus.None && 
            status != (int)FiscalTransactionStatus.ServiceTransactionClosed)
        {
            Driver.CancelFiscalInv();
            Driver.CloseFiscalInv();
        }
    }

	public override bool SupportsPackPrinting => false;

	public override bool KeepAlive => false;

	/// <summary>
	/// Cutting is done by closing the service document that PrintLinesAsync opened.
	/// </summary>
	public override Task CutAsync()
    {
        Driver.CloseServiceInv();
        return Task.CompletedTask;
    }

    public override Task FeedAsync()
    {
        Driver.FeedPaper(2);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Same call as FeedAsync, but with 8 instead of 2.
    /// </summary>
    public override Task LongFeedAsync()
    {
        Driver.FeedPaper(8);
        return Task.CompletedTask;
    }

    public override Task CancelCheckIfOpenAsync()
    {
        CancelCheckIfOpen();
		return Task.CompletedTask;
	}
}

/*
 * Drives an Atol 10 fiscal printer through an IFptr driver that subclasses supply and that the
 * Fptr property opens on first use. A fiscal receipt runs BeginCheckAsync, then AddCheckEntryAsync
 * for each item, then CloseCheckAsync. The first two share state: the receipt type in _checkType
 * and the FN's FFD version in _ffdVersion. Most driver calls pass through AssertResult, which
 * turns a failing status into a PrinterException and, for error codes above 5, cancels the open
 * receipt. Cash operations, reports and readiness checks first call CancelCheckIfOpen, and
 * nonfiscal printing and cuts first call TryBeginNonFiscalDocument.
 */
using Atol.Drivers10.Fptr;
using Sydatra.Hardware;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Sydatra.Hardware.Printers
{
	public abstract class Atol10PrinterBase : TextPrinterBase
	{
		/// <summary>
		/// Connection settings, read only when Fptr creates and opens a driver.
		/// </summary>
		protected readonly IPrinterSettings _printerSettings;
		/// <summary>
		/// Supplies the cashier name and INN that CancelCheckIfOpen sends at each operator login.
		/// </summary>
		protected readonly ICashier _cashier;

		/// <summary>
		/// Null until Fptr is first read, and null again after DisposeDriver, so the next read of
		/// Fptr reconnects.
		/// </summary>
		protected IFptr _fptr;

		/// <summary>
		/// Called by Fptr each time a driver has to be created, including after a failed open was
		/// torn down.
		/// </summary>
		protected abstract IFptr GetFptr();

		/// <summary>
		/// Starts at 105 and is replaced by the version the FN reports in BeginCheckAsync.
		/// AddCheckEntryAsync sends one extra parameter only when the value is 120 or more.
		/// </summary>
		private uint _ffdVersion = 105u;

		public Atol10PrinterBase(
			ITextDocumentRenderer renderer,
			IPrinterSettings printerSettings,
			ICashier cashier)
			: base(renderer)
		{
			_printerSettings = printerSettings;
			_cashier = cashier;
		}

		/// <summary>
		/// Set by BeginCheckAsync. Marking validation and registration send 1 for Sell and 3 for
		/// every other type.
		/// </summary>
		public CheckType _checkType
		{
			get;
			set;
		}

		protected IFptr Fptr
		{
			get
			{
				try
				{
					// All settings are applied before Open. Any exception in this block reaches
					// the catch, which tears the half-built driver down so that the next read
					// starts over.
					if (_fptr == null)
					{
						_fptr = GetFptr();
						_fptr.SetSingleSetting("Model", 500.ToString());
						switch (_printerSettings.Connection)
						{
							// USB is set up as a serial port with 8 data bits, 1 stop bit, no
							// parity and the configured baud rate.
							case ConnectionType.USB:
								_fptr.SetSingleSetting("Port", Constants.LIBFPTR_PORT_COM.ToString());
								_fptr.SetSingleSetting("BaudRate", _printerSettings.BaudRate.ToString());
								_fptr.SetSingleSetting("Bits", Constants.LIBFPTR_PORT_BITS_8.ToString());
								_fptr.SetSingleSetting("StopBits", Constants.LIBFPTR_PORT_SB_1.ToString());
								_fptr.SetSingleSetting("Parity", Constants.LIBFPTR_PORT_PARITY_NO.ToString());
								_fptr.SetSingleSetting("ComFile", SharedTools.GetPortName(_printerSettings.Port));
								break;
							case ConnectionType.TCP:
								_fptr.SetSingleSetting("Port", Constants.LIBFPTR_PORT_TCPIP.ToString());
								// Splits the address on its colon: "host:5555" sets IPAddress
								// "host" and IPPort "5555", while a value without a colon sets
								// only IPAddress. An empty value leaves no parts, so indexing
								// throws and the catch disposes the driver.
								string[] addressParts = _printerSettings.IpAddress.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
								_fptr.SetSingleSetting("IPAddress", addressParts[0].Trim());
								if (addressParts.Length > 1)
								{
									_fptr.SetSingleSetting("IPPort", addressParts[1].Trim());
								}
								break;
							case ConnectionType.Bluetooth:
								_fptr.SetSingleSetting("Port", 1.ToString());
								break;
							default:
								throw new PrinterException(Properties.Resources.Printer_Atol_10 + " " + Properties.Resources.AtolPrinter_Driver_Unsupported_connection_type__ + _printerSettings.Connection);
						}

						// Each stage is checked on its own, so the exception message names the
						// stage that failed.
						AssertResult(_fptr.ApplySingleSettings(), Properties.Resources.Atol10ConnectionSetting);
						AssertResult(_fptr.Open(), Properties.Resources.AtolPrinter_Driver_EnablingDevice);

						_fptr.EnableOfdChannel();
					}
					return _fptr;
				}
				catch (Exception)
				{
					// The driver is released before rethrowing, so no half-opened instance stays
					// cached in _fptr.
					DisposeDriver();
					throw;
				}
			}
		}

		/// <summary>
		/// Confirms that the last document is closed. For error code 258 it opens and closes a
		/// receipt and returns. Otherwise it repeats the check inside AssertResult, which throws
		/// with the comment placed before the reason.
		/// </summary>
		protected void CheckDocumentClosed(string comment)
		{
			if (Fptr.CheckDocumentClosed() != Constants.LIBFPTR_OK)
			{
				if (Fptr.ErrorCode() == 258)
				{
					Fptr.OpenReceipt();
					Fptr.CloseReceipt();
					return;
				}
				// If the repeated check now succeeds, nothing is thrown.
				AssertResult(Fptr.CheckDocumentClosed(), string.IsNullOrEmpty(comment) ? Sydatra.Hardware.Properties.Resources.CheckDocumentClosed : comment + " " + Sydatra.Hardware.Properties.Resources.CheckDocumentClosed);
			}
		}

		/// <summary>
		/// Completes synchronously and, unlike the internal default, skips the operator login.
		/// </summary>
		public override Task CancelCheckIfOpenAsync()
		{
			CancelCheckIfOpen(false);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Prepares for fiscal work: it settles the document check, cancels an open receipt and any
		/// marking validation in progress, and by default logs the cashier in. Name and INN are
		/// sent only when they are not blank.
		/// </summary>
		private void CancelCheckIfOpen(bool login = true)
		{
			CheckDocumentClosed(null);
			if (!Fptr.GetParamBool(Constants.LIBFPTR_PARAM_DOCUMENT_CLOSED))
			{
				Fptr.CancelReceipt();
			}
			Fptr.CancelMarkingCodeValidation();
			if (login)
			{
				if (!string.IsNullOrWhiteSpace(_cashier.Name))
				{
					Fptr.SetParam(Constants.LIBFPTR_PARAM_CASHIER_NAME, _cashier.Name);
				}
				if (!string.IsNullOrWhiteSpace(_cashier.Inn))
				{
					Fptr.SetParam(Constants.LIBFPTR_PARAM_CASHIER_INN, _cashier.Inn);
				}
				Fptr.OperatorLogin();
			}
		}

		/// <summary>
		/// Base disposal runs first, and then the driver is released.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			DisposeDriver();
		}

		/// <summary>
		/// Can be called repeatedly: a null _fptr is skipped, and setting it to null makes the next
		/// Fptr read open a new driver.
		/// </summary>
		protected void DisposeDriver()
		{
			_fptr?.Dispose();
			_fptr = null;
		}

		public override bool SupportsPackPrinting { get { return false; } }
		/// <summary>
		/// Every read of KeepAlive queries a device setting through UsingEot, and opens the driver
		/// if it is not open yet.
		/// </summary>
		public override bool KeepAlive { get { return UsingEot(); } }

		public override async Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price, decimal discount,
			int section, Vat vat, EntryType entryType,
			PaymentMode paymentMode, string inn, AgentType? agent, string principleName, string principlePhone, string comment, string markingCode)
		{
			// All argument checks come before any driver call, so a rejected entry leaves the open
			// receipt untouched. Vat22, Vat5 and Vat7 are refused, and an agent sale needs the
			// principal's name, phone and INN, checked in that order.
			if (vat == Vat.Vat22 || vat == Vat.Vat5 || vat == Vat.Vat7)
			{
				throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_10 + " " + Sydatra.Hardware.Properties.Resources.UnsupportedVat);
			}

			if (agent.HasValue && string.IsNullOrWhiteSpace(principleName))
			{
				throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_10 + " " + Sydatra.Hardware.Properties.Resources.AtolPrinter_AddCheckEntryFfd105_PrincipleNameShouldBeProvidedForAgentSell);
			}

			if (agent.HasValue && string.IsNullOrWhiteSpace(principlePhone))
			{
				throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_10 + " " + Sydatra.Hardware.Properties.Resources.AtolPrinter_AddCheckEntryFfd105_PrinciplePhoneShouldBeProvidedForAgentSell);
			}

			if (agent.HasValue && string.IsNullOrWhiteSpace(inn))
			{
				throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_10 + " " + Sydatra.Hardware.Properties.Resources.AtolPrinter_AddCheckEntryFfd105_PrincipleINNShouldBeProvidedForAgentSell);
			}

			ValidateMarking marking = null;
			// The principal's phone and name are packed into a TLV by the driver. The bytes read
			// back are sent as composite parameter 1224, followed by the agent type as a number
			// and the INN.
			if (agent.HasValue)
			{
				Fptr.SetParam(1171, principlePhone);
				Fptr.SetParam(1225, principleName);
				AssertResult(Fptr.UtilFormTlv(), Sydatra.Hardware.Properties.Resources.SetAgentData);
				byte[] tlvData = Fptr.GetParamByteArray(Constants.LIBFPTR_PARAM_TAG_VALUE);
				Fptr.SetParam(1224, tlvData);
				Fptr.SetParam(1222, (double)(int)agent.Value);
				Fptr.SetParam(1226, inn);
			}
			// Validation sets its own parameters on the same driver and finishes before the
			// entry's parameters are set below; a failed validation throws before registration.
			if (!string.IsNullOrWhiteSpace(markingCode))
			{
				marking = await ValidateMarkInternalAsync(markingCode, text, true);
			}
			Fptr.SetParam(Constants.LIBFPTR_PARAM_COMMODITY_NAME, text);
			Fptr.SetParam(Constants.LIBFPTR_PARAM_QUANTITY, decimal.ToDouble(quantity));
			// The discount is spread over the unit price and taken off the total: price 100,
			// quantity 2 and discount 30 give price 85 and sum 170. Quantity 0 makes the decimal
			// division throw DivideByZeroException.
			Fptr.SetParam(Constants.LIBFPTR_PARAM_PRICE, decimal.ToDouble(price - discount / quantity));
			Fptr.SetParam(Constants.LIBFPTR_PARAM_POSITION_SUM, decimal.ToDouble(price * quantity - discount));
			Fptr.SetParam(Constants.LIBFPTR_PARAM_DEPARTMENT, section);
			Fptr.SetParam(Constants.LIBFPTR_PARAM_TAX_TYPE, GetVat(vat));
			Fptr.SetParam(1212, (int)entryType);
			Fptr.SetParam(1214, (int)paymentMode);

			// Before any BeginCheckAsync the default 105 skips this parameter.
			if (_ffdVersion >= 120u)
			{
				Fptr.SetParam(65851, 0);
			}

			// The value of 65886 is read back from the driver and sent again with the marking code
			// for the registration.
			if (!string.IsNullOrWhiteSpace(markingCode))
			{
				uint status = Fptr.GetParamInt(65886);
				Fptr.SetParam(65760, markingCode); // Код товара
				Fptr.SetParam(65846, _checkType == CheckType.Sell ? 1 : 3);
				Fptr.SetParam(65852, 0);
				Fptr.SetParam(65886, (double)status);
			}

			// After registration, the item text is printed again only for full prepayment, and the
			// comment prints whenever it is non-empty. The result is null when no marking code was
			// given.
			AssertResult(Fptr.Registration(), Sydatra.Hardware.Properties.Resources.AtolPrinter_AddCheckEntryFfd100_AddingCheckEntry);
			if (paymentMode == PaymentMode.FullPrepayment)
			{
				PrintLines(text);
			}
			PrintLines(comment);
			return marking;
		}

		/// <summary>
		/// Checks a code without adding it: the result is returned and the code is declined on the
		/// device.
		/// </summary>
		public override Task<ValidateMarking> ValidateMarkAsync(string markingCode)
		{
			return ValidateMarkInternalAsync(markingCode, null, false);
		}

		/// <summary>
		/// Runs on a thread-pool task. It clears any earlier validation, starts a new one, polls
		/// until the driver reports completion, reads the results, and then accepts or declines the
		/// code. A missing driver entry point becomes a PrinterException that asks for a driver
		/// update. A PrinterException passes through unchanged, and any other exception is wrapped
		/// with its message.
		/// </summary>
		private Task<ValidateMarking> ValidateMarkInternalAsync(string markingCode, string text, bool accept)
		{
			return Task.Run(async () =>
			{
				try
				{
					Fptr.CancelMarkingCodeValidation();
					Fptr.DeclineMarkingCode();
					Fptr.SetParam(65826, 256d);
					Fptr.SetParam(65760, markingCode); // Код товара
					Fptr.SetParam(65846, _checkType == CheckType.Sell ? 1 : 3);
					Fptr.SetParam(65852, 0);
					AssertResult(Fptr.BeginMarkingCodeValidation(), Sydatra.Hardware.Properties.Resources.BeginMarkingCodeValidation);
					// Polls every 200 ms until flag 65850 is set; a failed status query ends the
					// loop by throwing from AssertResult.
					while (true)
					{
						await Task.Delay(200);
						AssertResult(Fptr.GetMarkingCodeValidationStatus(), Sydatra.Hardware.Properties.Resources.GettingMarkingCodeValidationStatus);
						if (Fptr.GetParamBool(65850))
						{
							break;
						}
					}
					KMServerCheckingStatus checkingStatus = (KMServerCheckingStatus)(int)Fptr.GetParamInt(65886);
					int localCheckingStatus = (int)Fptr.GetParamInt(65849);
					string successKmData = Fptr.GetParamString(65887);
					int kmLocalCheckingStatus = (int)Fptr.GetParamInt(65847);
					int kmLocalCheckingError = (int)Fptr.GetParamInt(65848);
					string kmLocalCheckingDetails = GetMKStringLocalError(kmLocalCheckingError);
					if (accept)
					{
						// A failed accept names the marking code and item text. The text is null
						// only when called from ValidateMarkAsync, where accept is false.
						AssertResult(Fptr.AcceptMarkingCode(), string.Format(Sydatra.Hardware.Properties.Resources.AcceptMarkingCode0For1, markingCode, text));
					}
					else
					{
						Fptr.DeclineMarkingCode();
					}
					return new ValidateMarking(markingCode, checkingStatus, localCheckingStatus, successKmData,
						kmLocalCheckingStatus, kmLocalCheckingError, kmLocalCheckingDetails);
				}
				catch (EntryPointNotFoundException e)
				{
					throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_10 + " " + Sydatra.Hardware.Properties.Resources.ToWorkWithMarkedGoodsYouNeedToUpdateTheCashRegisterDriverToVersion101000, e);
				}
				catch (PrinterException)
				{
					throw;
				}
				catch (Exception e)
				{
					throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_10 + " " + e.Message, e);
				}
			});
		}

		/// <summary>
		/// Local check errors 0 to 4 map to fixed resource texts; any other value, such as 7, gives
		/// the unknown-code text formatted with 7.
		/// </summary>
		private string GetMKStringLocalError(int status)
		{
			switch (status)
			{
				case 0:
					return Sydatra.Hardware.Properties.Resources.MarkingCodeCheckedInFN;
				case 1:
					return Sydatra.Hardware.Properties.Resources.KMOfThisTypeIsNotSubjectToVerificationInTheFederalTaxService;
				case 2:
					return Sydatra.Hardware.Properties.Resources.TheFNDoesNotContainTheKeyToVerifyTheVerificationCodeOfThisCM;
				case 3:
					return Sydatra.Hardware.Properties.Resources.ValidationIsNotPossibleBecauseGS1ApplicationIDs91AndOr92AreMissingOrAreNotInTheCorrectFormat;
				case 4:
					return Sydatra.Hardware.Properties.Resources.InternalErrorInFNWhenCheckingThisCM;
				default:
					return string.Format(Sydatra.Hardware.Properties.Resources.UnknownErrorCode0, status);
			}
		}

		/// <summary>
		/// Values outside the listed cases throw InvalidOperationException; AddCheckEntryAsync
		/// rejects Vat22, Vat5 and Vat7 before they get here.
		/// </summary>
		private int GetVat(Vat vat)
		{
			switch (vat)
			{
				case Vat.Vat20:
					return Constants.LIBFPTR_TAX_VAT20;
				case Vat.Vat10:
					return Constants.LIBFPTR_TAX_VAT10;
				case Vat.Vat0:
					return Constants.LIBFPTR_TAX_VAT0;
				case Vat.None:
					return Constants.LIBFPTR_TAX_NO;
				case Vat.Vat20120:
					return Constants.LIBFPTR_TAX_VAT120;
				case Vat.Vat10110:
					return Constants.LIBFPTR_TAX_VAT110;
				default:
					throw new InvalidOperationException($"Unknown vat: {vat}");
			}
		}

		public override Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType,
			string header, string contact, string organizationName, string organizationInn, bool printCheck)
		{
			// Any open receipt is cancelled and the cashier logged in first. The FN's FFD version
			// is then read and kept for the entries that follow.
			CancelCheckIfOpen();
			_checkType = checkType;
			Fptr.SetParam(Constants.LIBFPTR_PARAM_FN_DATA_TYPE, Constants.LIBFPTR_FNDT_FFD_VERSIONS);
			Fptr.FnQueryData();
			_ffdVersion = Fptr.GetParamInt(Constants.LIBFPTR_PARAM_FFD_VERSION);
			byte[] structure = null;
			// Organization name and INN are sent only when both are given. For version 120 or more
			// they are also packed into a TLV and sent as parameter 1256.
			if (!string.IsNullOrWhiteSpace(organizationName) && !string.IsNullOrWhiteSpace(organizationInn))
			{
				Fptr.SetParam(1227, organizationName);
				Fptr.SetParam(1228, organizationInn);
				if (_ffdVersion >= 120u)
				{
					Fptr.UtilFormTlv();
					structure = Fptr.GetParamByteArray(Constants.LIBFPTR_PARAM_TAG_VALUE);
					Fptr.SetParam(1256, structure);
				}
			}
			// An electronic-only receipt needs a contact and throws before the receipt is opened;
			// otherwise a contact is sent whenever one is given.
			if (!printCheck)
			{
				if (string.IsNullOrWhiteSpace(contact))
				{
					throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_10 + " " + Sydatra.Hardware.Properties.Resources.AtolPrinter_VoidContact);
				}
				Fptr.SetParam(Constants.LIBFPTR_PARAM_RECEIPT_ELECTRONICALLY, true);
			}
			if (!string.IsNullOrWhiteSpace(contact))
			{
				Fptr.SetParam(1008, contact);
			}
			// Only Sell opens a sale receipt; every other CheckType opens a sale return.
			if (checkType == CheckType.Sell)
			{
				Fptr.SetParam(Constants.LIBFPTR_PARAM_RECEIPT_TYPE, Constants.LIBFPTR_RT_SELL);
			}
			else
			{
				Fptr.SetParam(Constants.LIBFPTR_PARAM_RECEIPT_TYPE, Constants.LIBFPTR_RT_SELL_RETURN);
			}
			// A null tax system sends no tax parameter, and an unlisted value throws before the
			// receipt opens.
			if (taxSystemType.HasValue)
			{
				switch (taxSystemType.Value)
				{
					case TaxSystemType.General:
						Fptr.SetParam(1055, Constants.LIBFPTR_TT_OSN);
						break;
					case TaxSystemType.Simplified:
						Fptr.SetParam(1055, Constants.LIBFPTR_TT_USN_INCOME);
						break;
					case TaxSystemType.IncomeWithoutCosts:
						Fptr.SetParam(1055, Constants.LIBFPTR_TT_USN_INCOME_OUTCOME);
						break;
					case TaxSystemType.Imputed:
						Fptr.SetParam(1055, Constants.LIBFPTR_TT_ENVD);
						break;
					case TaxSystemType.Patent:
						Fptr.SetParam(1055, Constants.LIBFPTR_TT_PATENT);
						break;
					case TaxSystemType.Agricultural:
						Fptr.SetParam(1055, Constants.LIBFPTR_TT_ESN);
						break;
					default:
						throw new InvalidOperationException($"Unknown tax system type: {taxSystemType}");
				}
			}
			var result = Fptr.OpenReceipt();
			// When an organization name was given, the failure message suggests a driver update
			// instead of the generic text. The header is printed only after the receipt has
			// opened.
			AssertResult(result, string.IsNullOrEmpty(organizationName) ? Sydatra.Hardware.Properties.Resources.AtolPrinter_BeginCheck_CreatingDocument : Sydatra.Hardware.Properties.Resources.CreatingDocumentTryToUpdateDriverTo101000AndHigher);
			PrintLines(header);
			return Task.CompletedTask;
		}

		public override Task CashInAsync(decimal sum)
		{
			// Runs with no receipt open and the cashier logged in; the decimal sum is sent to the
			// driver as a double.
			CancelCheckIfOpen();
			Fptr.SetParam(Constants.LIBFPTR_PARAM_SUM, decimal.ToDouble(sum));
			AssertResult(Fptr.CashIncome(), Sydatra.Hardware.Properties.Resources.AtolPrinter_CashIn_CashIncome);
			return Task.CompletedTask;
		}

		public override Task CashOutAsync(decimal sum)
		{
			CancelCheckIfOpen();
			Fptr.SetParam(Constants.LIBFPTR_PARAM_SUM, decimal.ToDouble(sum));
			AssertResult(Fptr.CashOutcome(), Sydatra.Hardware.Properties.Resources.AtolPrinter_CashOut_CashOut);
			return Task.CompletedTask;
		}

		public override Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays)
		{
			// The FN's last document number is taken before closing so that a failed close can be
			// compared against it below.
			Fptr.SetParam(Constants.LIBFPTR_PARAM_FN_DATA_TYPE, Constants.LIBFPTR_FNDT_LAST_DOCUMENT);
			AssertResult(Fptr.FnQueryData(), Sydatra.Hardware.Properties.Resources.Atol10GetCheckData);
			var checkNumber = (int)Fptr.GetParamInt(Constants.LIBFPTR_PARAM_DOCUMENT_NUMBER);
			// Payments of the same type are merged: Cash 50, Cash 30 and Electronic 20 become Cash
			// 80 and Electronic 20.
			pays = pays
				.GroupBy(b => b.Type)
				.Select(b => new Pay(b.Sum(x => x.Amount), b.Key))
				.ToArray();
			var data = new CheckData();
			PrintLines(footer);
			// Payments are registered in descending type order and zero amounts are skipped. A
			// failing payment throws through AssertResult and leaves the receipt unclosed.
			foreach (var pay in pays.OrderByDescending(b => b.Type).Where(b => b.Amount != decimal.Zero))
			{
				Fptr.SetParam(Constants.LIBFPTR_PARAM_PAYMENT_TYPE, MapPaymentType(pay.Type));
				Fptr.SetParam(Constants.LIBFPTR_PARAM_PAYMENT_SUM, decimal.ToDouble(pay.Amount));
				AssertResult(Fptr.Payment(), string.Format(Sydatra.Hardware.Properties.Resources.AtolPrinter_CloseCheck_PayngWithType0AndAmount1, pay.Type, pay.Amount));
			}
			// After a failed close the last document number is read again. If that query also
			// fails, both errors are thrown. If the number is unchanged and the document is still
			// open, the receipt is cancelled and the first error is thrown.
			var result = Fptr.CloseReceipt();
			if (result != Constants.LIBFPTR_OK)
			{
				var errorCode = Fptr.ErrorCode();
				var errorDescription = Fptr.ErrorDescription();
				Fptr.SetParam(Constants.LIBFPTR_PARAM_FN_DATA_TYPE, Constants.LIBFPTR_FNDT_LAST_DOCUMENT);
				if (Fptr.FnQueryData() != Constants.LIBFPTR_OK)
				{
					var lastErrorCode = Fptr.ErrorCode();
					var lastErrorDescription = Fptr.ErrorDescription();
					throw new PrinterException(errorCode, $"{Sydatra.Hardware.Properties.Resources.Printer_Atol_10} {Sydatra.Hardware.Properties.Resources.AtolPrinter_CloseCheck_ClosingCheck}: [{errorCode}, {lastErrorCode}] {errorDescription}, {lastErrorDescription}");
				}
				// Попадание в функцию считывания ФН из фискализации без повторного выполнения команды,
				// когда не придут данные от ККМ.
				// В этом случае возможно ситуация повтора номера последнего документа.
				var documentNumber = (int)Fptr.GetParamInt(Constants.LIBFPTR_PARAM_DOCUMENT_NUMBER);
				// A changed number, or an unchanged one whose document reports closed, falls
				// through to data collection without throwing.
				if (documentNumber == checkNumber)
				{
					var checkDocumentClosedResult = Fptr.CheckDocumentClosed();
					var documentStatus = checkDocumentClosedResult == Constants.LIBFPTR_OK && Fptr.GetParamBool(Constants.LIBFPTR_PARAM_DOCUMENT_CLOSED);
					if (!documentStatus)
					{
						Fptr.CancelReceipt();
						throw new PrinterException(errorCode, $"{Sydatra.Hardware.Properties.Resources.Printer_Atol_10} {Sydatra.Hardware.Properties.Resources.AtolPrinter_CloseCheck_ClosingCheck}: [{errorCode}] {errorDescription}");
					}
				}
			}
			// The receipt is closed by this point, so a failure while reading its data does not
			// throw. The exception goes into data.Exception and the fields read before it are
			// kept.
			try
			{
				Fptr.SetParam(Constants.LIBFPTR_PARAM_FN_DATA_TYPE, Constants.LIBFPTR_FNDT_LAST_DOCUMENT);
				AssertResult(Fptr.FnQueryData(), Sydatra.Hardware.Properties.Resources.Atol10GetCheckData);
				data.Fd = (int)Fptr.GetParamInt(Constants.LIBFPTR_PARAM_DOCUMENT_NUMBER);
				data.Fp = Fptr.GetParamString(Constants.LIBFPTR_PARAM_FISCAL_SIGN);
				data.DateAndTime = Fptr.GetParamDateTime(Constants.LIBFPTR_PARAM_DATE_TIME);
				Fptr.SetParam(Constants.LIBFPTR_PARAM_DATA_TYPE, Constants.LIBFPTR_DT_STATUS);
				AssertResult(Fptr.QueryData(), Sydatra.Hardware.Properties.Resources.Atol10GetStatusData);
				data.CheckNumber = (int)Fptr.GetParamInt(Constants.LIBFPTR_PARAM_RECEIPT_NUMBER);
				data.ShiftNumber = (int)Fptr.GetParamInt(Constants.LIBFPTR_PARAM_SHIFT_NUMBER);
				data.PrinterNumber = Fptr.GetParamString(Constants.LIBFPTR_PARAM_SERIAL_NUMBER);
				Fptr.SetParam(Constants.LIBFPTR_PARAM_FN_DATA_TYPE, Constants.LIBFPTR_FNDT_FN_INFO);
				AssertResult(Fptr.FnQueryData(), Sydatra.Hardware.Properties.Resources.Atol10GetFnData);
				data.Fn = Fptr.GetParamString(Constants.LIBFPTR_PARAM_SERIAL_NUMBER);
				Fptr.SetParam(Constants.LIBFPTR_PARAM_FN_DATA_TYPE, Constants.LIBFPTR_FNDT_REG_INFO);
				AssertResult(Fptr.FnQueryData(), Sydatra.Hardware.Properties.Resources.Atol10GetRegistrationData);
				data.Inn = Fptr.GetParamString(1018);
				data.RegPrinterNumber = Fptr.GetParamString(Constants.LIBFPTR_PARAM_REGISTRATION_NUMBER);
			}
			catch (Exception e)
			{
				data.Exception = e;
			}
			return Task.FromResult(data);
		}

		/// <summary>
		/// Polls the FN's unsent-document count every sleepTime ms. It returns when the count
		/// reaches 0, when UsingEot is false, when the count stops falling, or after maxIterations
		/// passes. Each pass uses up one unit of i and a drop in the count earns one back, so
		/// counts 5, 3, 3 run three passes and stop. A failed query earns nothing, so it ends the
		/// loop after its delay.
		/// </summary>
		private Task WaitSendingToOfd(int maxIterations, int sleepTime)
		{
			return Task.Run(async () =>
			{
				if (!UsingEot())
				{
					return;
				}
				int total = 0;
				uint previousUnsentCount = uint.MaxValue;
				for (int i = 1; i > 0 && total < maxIterations; --i)
				{
					Fptr.SetParam(Constants.LIBFPTR_PARAM_FN_DATA_TYPE, Constants.LIBFPTR_FNDT_OFD_EXCHANGE_STATUS);
					if (Fptr.FnQueryData() == Constants.LIBFPTR_OK)
					{
						uint unsentCount = Fptr.GetParamInt(Constants.LIBFPTR_PARAM_DOCUMENTS_COUNT);
						if (unsentCount == 0)
						{
							return;
						}
						if (unsentCount < previousUnsentCount)
						{
							i = i + 1;
						}
						previousUnsentCount = unsentCount;
					}
					await Task.Delay(sleepTime);
					total++;
				}
			});
		}

		/// <summary>
		/// True only when device setting 276 can be read and its value is 5; a failed read returns
		/// false instead of throwing.
		/// </summary>
		private bool UsingEot()
		{
			Fptr.SetParam(65650, 276);
			if (Fptr.ReadDeviceSetting() != Constants.LIBFPTR_OK)
			{
				return false;
			}
			if (Fptr.GetParamInt(65651) != 5)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// An unlisted type throws InvalidOperationException inside the payment loop of
		/// CloseCheckAsync, after the earlier payments were already registered.
		/// </summary>
		private int MapPaymentType(CheckPaymentType paymentType)
		{
			switch (paymentType)
			{
				case CheckPaymentType.Cash:
					return Constants.LIBFPTR_PT_CASH;
				case CheckPaymentType.Electronic:
					return Constants.LIBFPTR_PT_ELECTRONICALLY;
				case CheckPaymentType.Advance:
					return Constants.LIBFPTR_PT_PREPAID;
				case CheckPaymentType.Credit:
					return Constants.LIBFPTR_PT_CREDIT;
				case CheckPaymentType.Oncoming:
					return Constants.LIBFPTR_PT_OTHER;
				default:
					throw new InvalidOperationException(Sydatra.Hardware.Properties.Resources.UnsupportedPayType + $": {paymentType}");
			}
		}

		/// <summary>
		/// Ends the nonfiscal document with no feed after cutting. If ending returns -1 with error
		/// 81, a new nonfiscal document is begun and ended once more. These results are not passed
		/// to AssertResult, so no exception comes from them.
		/// </summary>
		public override Task CutAsync()
		{
			TryBeginNonFiscalDocument();
			Fptr.SetParam(Constants.LIBFPTR_PARAM_FEED_AFTER_CUTTING, false);
			if (Fptr.EndNonfiscalDocument() == -1 && Fptr.ErrorCode() == 81)
			{
				Fptr.BeginNonfiscalDocument();
				Fptr.SetParam(Constants.LIBFPTR_PARAM_FEED_AFTER_CUTTING, false);
				Fptr.EndNonfiscalDocument();
			}
			return Task.CompletedTask;
		}

		public override Task FeedAsync()
		{
			AssertResult(Fptr.LineFeed(), Sydatra.Hardware.Properties.Resources.Feed);
			return Task.CompletedTask;
		}

        public override Task LongFeedAsync()
        {
			// Four separate feeds, each checked, so a failure stops the remaining ones.
			for (int i = 0; i < 4; i++)
			{
				AssertResult(Fptr.LineFeed(), Sydatra.Hardware.Properties.Resources.Feed);
			}
            return Task.CompletedTask;
        }

        public override Task OpenSessionAsync()
		{
			// The shift opens after any open receipt is cancelled and the cashier logged in. The
			// closed-document check afterwards reports failures with the session-opening text.
			CancelCheckIfOpen();
			AssertResult(Fptr.OpenShift(), Sydatra.Hardware.Properties.Resources.AtolPrinter_OpenSession_OpeningSession);
			CheckDocumentClosed(Sydatra.Hardware.Properties.Resources.AtolPrinter_OpenSession_OpeningSession);
			return Task.CompletedTask;
		}

		public override Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
		{
			// Prints with wrap 0, while PrintLines uses 1. The nonfiscal document is left open for
			// later lines or CutAsync.
			TryBeginNonFiscalDocument();
			PrintLinesInternal(lines, 0, alignment);
			Fptr.SetParam(Constants.LIBFPTR_PARAM_FEED_AFTER_CUTTING, false);
			return Task.CompletedTask;
		}

		public override Task PrintQrCodeAsync(string qr)
		{
			TryBeginNonFiscalDocument();
			// All barcode settings are fixed numeric parameters; only the data in qr changes
			// between calls.
			Fptr.SetParam(65583, 50d);
			Fptr.SetParam(Constants.LIBFPTR_PARAM_ALIGNMENT, 1d);
			Fptr.SetParam(65574, 6d);
			Fptr.SetParam(65578, 0d);
			Fptr.SetParam(65580, 2d);
			Fptr.SetParam(65576, qr);
			Fptr.SetParam(65577, 11d);
			AssertResult(Fptr.PrintBarcode(), Sydatra.Hardware.Properties.Resources.AtolPrinter_PrintQrCode_PrintingBarcode);
			return Task.CompletedTask;
		}

		public override Task ReadyAsync()
		{
			// Cancels an open receipt without login and reads the status register, which throws on
			// failure. Each failed condition below then adds one line: no paper and an open cover
			// give two lines, so one PrinterException lists every problem found.
			CancelCheckIfOpen(false);
			Fptr.SetParam(Constants.LIBFPTR_PARAM_DATA_TYPE, Constants.LIBFPTR_DT_STATUS);
			AssertResult(Fptr.QueryData(), Sydatra.Hardware.Properties.Resources.AtolPrinter_Ready_ReadingRegister);

			string message = "";
			bool connect = Fptr.IsOpened();
			if (!connect)
			{
				message += Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_НетСвязиСПринтеромN + Environment.NewLine;
			}
			bool paper = Fptr.GetParamBool(Constants.LIBFPTR_PARAM_RECEIPT_PAPER_PRESENT);
			if (!paper)
			{
				message += Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_НетБумагиN + Environment.NewLine;
			}
			bool printerOk = !Fptr.GetParamBool(Constants.LIBFPTR_PARAM_PRINTER_ERROR) && !Fptr.GetParamBool(Constants.LIBFPTR_PARAM_PRINTHEAD_ERROR);
			if (!printerOk)
			{
				message += Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_ОшибкаПечатающегоУстройстваN + Environment.NewLine;
			}
			bool cutter = !Fptr.GetParamBool(Constants.LIBFPTR_PARAM_CUTTER_ERROR);
			if (!cutter)
			{
				message += Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_ОшибкаОтрезчикаN + Environment.NewLine;
			}
			bool image = !Fptr.GetParamBool(Constants.LIBFPTR_PARAM_IMAGE_LOADING_ERROR);
			if (!image)
			{
				message += Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_ПерегревПечатнойГоловкиN + Environment.NewLine;
			}
			bool cover = !Fptr.GetParamBool(Constants.LIBFPTR_PARAM_COVER_OPENED);
			if (!cover)
			{
				message += Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_ОткрытаКрышкаN + Environment.NewLine;
			}
			bool shiftNotExpired = !(Fptr.GetParamInt(Constants.LIBFPTR_PARAM_SHIFT_STATE) == Constants.LIBFPTR_SS_EXPIRED);
			if (!shiftNotExpired)
			{
				message += Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_СменаПревысила24ЧасаN + Environment.NewLine;
			}
			if (!(cover && paper && connect && printerOk && cutter && image && shiftNotExpired))
			{
				throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_10 + " " + message);
			}
			return Task.CompletedTask;
		}

		public override Task ReportAsync(ReportType report)
		{
			CancelCheckIfOpen();
			// ReportType.Z closes the shift, and any other value prints an X report. The
			// closed-document check afterwards uses the report-closing text.
			if (report == ReportType.Z)
			{
				Fptr.SetParam(Constants.LIBFPTR_PARAM_REPORT_TYPE, Constants.LIBFPTR_RT_CLOSE_SHIFT);
				AssertResult(Fptr.Report(), Sydatra.Hardware.Properties.Resources.AtolPrinter_Report_PrintingZReport);
			}
			else
			{
				Fptr.SetParam(Constants.LIBFPTR_PARAM_REPORT_TYPE, Constants.LIBFPTR_RT_X);
				AssertResult(Fptr.Report(), Sydatra.Hardware.Properties.Resources.AtolPrinter_Report_PrintingXReport);
			}
			CheckDocumentClosed(Sydatra.Hardware.Properties.Resources.CloseReport);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Each line is a separate PrintText call with the same wrap and alignment; a failing line
		/// throws and the lines before it stay printed.
		/// </summary>
		protected void PrintLinesInternal(IEnumerable<string> lines, int wrap, Alignment alignment)
		{
			foreach (var line in lines)
			{
				Fptr.SetParam(Constants.LIBFPTR_PARAM_TEXT, line);
				Fptr.SetParam(Constants.LIBFPTR_PARAM_TEXT_WRAP, wrap);
				Fptr.SetParam(Constants.LIBFPTR_PARAM_ALIGNMENT, (int)alignment);
				AssertResult(Fptr.PrintText(), Sydatra.Hardware.Properties.Resources.AtolPrinter_PrintLinesInternal_PrintingLine);
			}
		}

		/// <summary>
		/// Splits on CRLF, CR and LF, trying CRLF first so that it counts as one break. Empty parts
		/// are kept, so "a\n\nb" prints three lines with a blank one in the middle. Null or empty
		/// text prints nothing.
		/// </summary>
		protected virtual void PrintLines(string lines)
		{
			if (!string.IsNullOrEmpty(lines))
			{
				PrintLinesInternal(lines.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 1, Alignment.Left);
			}
		}

		/// <summary>
		/// On failure, reads the driver's error code and text, cancels the receipt when the code is
		/// above 5, and throws a PrinterException carrying the code and the reason. Codes 5 and
		/// below leave an open receipt in place.
		/// </summary>
		private void AssertResult(int result, string reason)
		{
			if (result == Constants.LIBFPTR_OK)
			{
				return;
			}
			var code = Fptr.ErrorCode();
			var text = Fptr.ErrorDescription();
			if (code > 5)
			{
				Fptr.CancelReceipt();
			}
			throw new PrinterException(code, $"{Sydatra.Hardware.Properties.Resources.Printer_Atol_10} {reason}: [{code}] {text}");
		}

		/// <summary>
		/// Runs the closed-document check, then begins a nonfiscal document only when the driver
		/// reports NEED_ANOTHER_PRINT; otherwise no new document is begun.
		/// </summary>
		private void TryBeginNonFiscalDocument()
		{
			CheckDocumentClosed(null);
			if (Fptr.GetParamBool(Constants.LIBFPTR_PARAM_NEED_ANOTHER_PRINT))
			{
				Fptr.BeginNonfiscalDocument();
			}
		}
	}
}

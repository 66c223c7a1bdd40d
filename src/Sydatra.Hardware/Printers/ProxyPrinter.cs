/*
 * Splits printing between two printers. The remote printer registers check entries and closes
 * checks, while the local check printer prints a rendered copy of each check with a QR code, plus
 * reports, feeds and cuts. The class also keeps its own running counters and the current check in
 * ILocalStorage under the keys PrinterCounters and CheckDocument, reading both back at
 * construction so they carry across restarts. A check must go through BeginCheckAsync, then
 * AddCheckEntryAsync, then CloseCheckAsync, because closing renders the entries collected since
 * the last begin. Cash in and cash out only update the counters; neither printer is called.
 */
using System.Globalization;

namespace Sydatra.Hardware.Printers
{
	public sealed class ProxyPrinter : HardwareBase, IPrinter
	{
		private readonly IPrinter _remotePrinter;

		private readonly IPrinter _checkPrinter;

		private readonly int _width;

		private readonly ICheckRenderer _renderer;

		private ILocalStorage _localStorage;

		/// <summary>
		/// The check being built. BeginCheckAsync replaces it, and it is written to storage after
		/// each change.
		/// </summary>
		private CheckDocument _check;

		private PrinterCounters _printerCounters;

		private bool _disposed;

		public ProxyPrinter(IPrinter remotePrinter, IPrinter printer, ILocalStorage localStorage, ICheckRenderer renderer, int width)
		{
			_localStorage = localStorage;
			_remotePrinter = remotePrinter;
			_checkPrinter = printer;
			_printerCounters = localStorage.Read<PrinterCounters>("PrinterCounters", () => new PrinterCounters());
			_renderer = renderer;
			_width = width;
			_check = _localStorage.Read("CheckDocument", () => new CheckDocument());
		}

		public bool SupportsPackPrinting => false;

		public bool KeepAlive => false;

		public IPrinterDocumentRenderer Renderer => _checkPrinter.Renderer;

		public async Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price, decimal discount, int section,
			Vat vat, EntryType entryType, PaymentMode paymentMode, string? inn, AgentType? agent, string? principleName,
			string? principlePhone, string comment, string markingCode)
		{
			await _remotePrinter.AddCheckEntryAsync(text, quantity, price, discount,
				section, vat, entryType, paymentMode, inn, agent, principleName,
				principlePhone, comment, markingCode);
			// Tax is taken out of the gross line sum. For example, quantity 2 and price 55 with no
			// discount at Vat10 gives 110 × 10 / 110 = 10.00; at Vat20, a sum of 120 gives 20.00.
			decimal tax = CalculateTax(quantity * price - discount, vat);
			_check.Entries.Add(new CheckEntry(text, quantity, price, discount, section, vat,
				tax, entryType, paymentMode, inn, agent, principleName, principlePhone, comment, markingCode));
			_ = _localStorage.Write("CheckDocument", _check);
			return new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, "");
		}

		public Task<ValidateMarking> ValidateMarkAsync(string markingCode)
		{
			return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
		}

		public async Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string header, string contact, string organizationName,
			string organizationInn, bool printCheck)
		{
			// The new check replaces the previous one before the remote call, so it is in memory
			// even if the remote printer throws. It is only stored once the call succeeds.
			_check = new CheckDocument
			{
				Type = checkType,
				TaxSystemType = taxSystemType,
				Header = header,
				Contact = contact,
				OrganizationName = organizationName,
				OrganizationInn = organizationInn,
				PrintCheck = printCheck
			};
			await _remotePrinter.BeginCheckAsync(checkType, taxSystemType, header, contact, organizationName,
				organizationInn, printCheck);
			_localStorage.Write("CheckDocument", _check);
		}

		public Task CashInAsync(decimal sum)
		{
			_printerCounters.CashIn += sum;
			_printerCounters.Cash += sum;
			_printerCounters.CashInNumber++;
			_localStorage.Write("PrinterCounters", _printerCounters);
			return Task.CompletedTask;
		}

		public Task CashOutAsync(decimal sum)
		{
			// Cash may drop to exactly zero. A larger sum throws and leaves the counters unchanged
			// and unsaved.
			if (_printerCounters.Cash >= sum)
			{
				_printerCounters.Cash -= sum;
				_printerCounters.CashOut += sum;
				_printerCounters.CashOutNumber++;
			}
			else
			{
				throw new PrinterException(Sydatra.Hardware.Properties.Resources.CashOut_NoEnoughCashOnHand);
			}

			_localStorage.Write("PrinterCounters", _printerCounters);
			return Task.CompletedTask;
		}

		public Task OpenSessionAsync()
		{
			return Task.CompletedTask;
		}

		public async Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays)
		{
			// Same-type payments are merged, so Cash 100 and Cash 50 become Cash 150 before being
			// stored and forwarded.
			pays = pays.GroupBy((Pay b) => b.Type).
				Select(b => new Pay(b.Sum(x => x.Amount), b.Key)).ToArray();
			_check.Footer = footer;
			_check.Pays = pays;
			// The remote close supplies the CheckData that is used in the QR code and returned to
			// the caller.
			var data = await _remotePrinter.CloseCheckAsync(footer, pays);
			_check.CheckData = data;
			AddPays(pays);
			var lines = _renderer.RenderCheck(_check, _width);
			await PrintLinesAsync(lines, Alignment.Center);
			// The s field is the sum of price × quantity − discount over all entries, in invariant
			// culture. For example, 2 × 55 plus 1 × 30 with discount 10 gives 130.00. n is 1 for a
			// sale and 2 for any other type.
			await PrintQrCodeAsync($"t={_check.CheckData.DateAndTime:yyyyMMddTHHmm}&s={_check.Entries.Sum(b => b.Price * b.Quantity - b.Discount).ToString("0.00", CultureInfo.InvariantCulture)}&fn={_check.CheckData.Fn}&i={_check.CheckData.Fd}&fp={_check.CheckData.Fp}&n={(_check.Type == CheckType.Sell ? 1 : 2)}");
			foreach (var entry in _check.Entries)
			{
				// Counters grow per entry, not per check, so a three-entry sale adds 3 to Sells.
				// Any type other than Sell is counted as a return.
				if (_check.Type == CheckType.Sell)
				{
					if (_printerCounters.TaxSells.Keys.Contains(entry.Vat))
					{
						_printerCounters.TaxSells[entry.Vat] += entry.Tax;
					}
					else
					{
						_printerCounters.TaxSells.Add(entry.Vat, entry.Tax);
					}
					_printerCounters.Sells++;
				}
				else
				{
					if (_printerCounters.TaxReturns.Keys.Contains(entry.Vat))
					{
						_printerCounters.TaxReturns[entry.Vat] += entry.Tax;
					}
					else
					{
						_printerCounters.TaxReturns.Add(entry.Vat, entry.Tax);
					}
					_printerCounters.Returns++;
				}
			}
			_localStorage.Write("PrinterCounters", _printerCounters);
			_localStorage.Write("CheckDocument", _check);
			return data;
		}

		/// <summary>
		/// Only cash payments move the Cash balance: a return subtracts them and throws if the
		/// balance is too small, and any other check adds them. All payments are merged into the
		/// Payments list, grouped by payment type and check type. For example, a stored Cash/Sell
		/// 500 plus a new Cash 150 on a sale becomes Cash/Sell 650.
		/// </summary>
		private void AddPays(Pay[] pays)
		{
			var cashAmount = pays.Where(b => b.Type == CheckPaymentType.Cash).Sum(b => b.Amount);
			if (_check.Type == CheckType.Return)
			{
				if (cashAmount > _printerCounters.Cash)
				{
					throw new PrinterException(Sydatra.Hardware.Properties.Resources.CashOut_NoEnoughCashOnHand);
				}

				_printerCounters.Cash -= cashAmount;
			}
			else
			{
				_printerCounters.Cash += cashAmount;
			}
			var allPays = _printerCounters.Payments.Concat(pays.Select(b => new Payment
			{
				PaymentType = b.Type,
				Amount = b.Amount,
				Type = _check.Type
			}));
			var res = allPays.GroupBy(b => new { b.PaymentType, b.Type }).Select(b => new Payment
			{
				PaymentType = b.Key.PaymentType,
				Amount = b.Sum(x => x.Amount),
				Type = b.Key.Type
			});
			_printerCounters.Payments = res.ToList();
		}

		/// <summary>
		/// The _disposed flag keeps the inner printers from being disposed twice.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!_disposed)
			{
				_disposed = true;
				if (disposing)
				{
					_checkPrinter.Dispose();
					_remotePrinter.Dispose();
				}
			}
		}

		public Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
		{
			return _checkPrinter.PrintLinesAsync(lines, alignment);
		}

		public Task PrintQrCodeAsync(string qr)
		{
			return _checkPrinter.PrintQrCodeAsync(qr);
		}

		/// <summary>
		/// Readies the remote printer first, then the local one.
		/// </summary>
		public async Task ReadyAsync()
		{
			await _remotePrinter.ReadyAsync();
			await _checkPrinter.ReadyAsync();
		}

		/// <summary>
		/// X and Z print the same counters report; only Z then resets the session counters.
		/// </summary>
		public async Task ReportAsync(ReportType report)
		{
			await PrintLinesAsync(_renderer.RenderReport(_printerCounters, _width), Alignment.Left);
			await CutAsync();
			if (report == ReportType.Z)
			{
				Clear();
			}
		}

		public Task CutAsync()
		{
			return _checkPrinter.CutAsync();
		}

		public Task FeedAsync()
		{
			return _checkPrinter.FeedAsync();
		}

		public Task LongFeedAsync()
		{
			return _checkPrinter.LongFeedAsync();
		}

		private decimal CalculateTax(decimal sum, Vat vat)
		{
			switch (vat)
			{
				case Vat.None:
				case Vat.Vat0:
					return decimal.Zero;
				case Vat.Vat10:
				case Vat.Vat10110:
					return decimal.Round(sum * 10M / 110M, 2);
				case Vat.Vat20:
				case Vat.Vat20120:
					return decimal.Round(sum * 20M / 120M, 2);
				case Vat.Vat5:
				case Vat.VatFives3:
				case Vat.VatSevens3:
					throw new NotImplementedException();
				default:
					return sum;
			}
		}

		/// <summary>
		/// Resets the per-session totals and increments SessionNumber, but keeps Cash, so the
		/// drawer balance carries into the next session.
		/// </summary>
		private void Clear()
		{
			_printerCounters.Payments.Clear();
			_printerCounters.SessionNumber++;
			_printerCounters.TaxSells.Clear();
			_printerCounters.TaxReturns.Clear();
			_printerCounters.Sells = 0;
			_printerCounters.Returns = 0;
			_printerCounters.CashIn = decimal.Zero;
			_printerCounters.CashOut = decimal.Zero;
			_printerCounters.CashInNumber = 0;
			_printerCounters.CashOutNumber = 0;
			_localStorage.Write("PrinterCounters", _printerCounters);
		}

		public Task PrintDocumentAsync<TModel>(TModel model)
		{
			return _checkPrinter.PrintDocumentAsync(model);
		}

		/// <summary>
		/// Only the remote printer is asked to cancel; the locally held check is left as it is.
		/// </summary>
		public Task CancelCheckIfOpenAsync()
		{
			return _remotePrinter.CancelCheckIfOpenAsync();
		}
	}
}

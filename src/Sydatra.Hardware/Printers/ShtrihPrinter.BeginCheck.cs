/*
 * Opens a fiscal check on the Shtrih printer and fills in its header, and can wait on printer
 * status while an online payment is shown. BeginCheckAsync checks the contact, cancels any open
 * check and opens a session if needed. It then picks print or no print, opens the check and sends
 * the cashier, contact, organization tags and tax system. It also sets _ffd12, which
 * AddCheckEntryAsync reads later.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DotLiquid;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
// ReSharper disable UnusedMember.Local

namespace Sydatra.Hardware.Printers
{
	/// <summary>
	/// Принтер чеков Штрих-ККМ
	/// https://www.shtrih-m.ru/support
	/// https://okrgid.com/catalog/drayvery/
	/// https://www.shtrih-m.ru/upload/iblock/6fe/59marqiv42alrm7adtv69zpyx3eurww4/SHTRIH-M_Drayver_Ustanovki_Programmnogo_Obespecheniya.pdf
	/// </summary>
	public partial class ShtrihPrinter:TextPrinterBase
	{




		public override async Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string comment, string contact,
			string organizationName, string organizationInn, bool printCheck
			)
		{
			// An unprinted check must have a contact; this throws before the printer is touched.
			if (!printCheck && String.IsNullOrEmpty(contact))
			{
				throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Shtrih+" "+
				                           Sydatra.Hardware.Properties.Resources.ShtrihPrinter_BeginCheckAsync_ProvideCustomersPhoneOrEmailForElectronicReceipt);
			
			}
			
			_checkType = checkType;
			CancelCheckIfOpen();
			await OpenSessionIfNeeded(!_isPayOnline);

			// SetPrintDocument(printCheck) has already switched printing mode, so the catch puts
			// printing back on when it was turned off, then rethrows.
			try
			{
				await SetPrintDocument(printCheck);

				Driver.BeginDocument();
				// Sell maps to 0 and every other check type maps to 2.
				Driver.CheckType = (checkType == CheckType.Sell) ? 0 : 2;
				Driver.OpenCheck();
				AssertResult(Sydatra.Hardware.Properties.Resources.AtolPrinter_BeginCheck_OpeningCheck);

				AddCashierData(true);

				if (!String.IsNullOrWhiteSpace(contact))
				{
					Driver.CustomerEmail = contact;
					Driver.FNSendCustomerEmail();
					AssertResult(Sydatra.Hardware.Properties.Resources.ShtrihPrinter_CloseCheck_WritingContact);
				}

				Driver.TableNumber = 17;
				Driver.FieldNumber = 17;
				Driver.RowNumber = 1;
				// The flag is reset first, so a failed table read (nonzero return) leaves it
				// false. A field value of 4 or more sets it, for example 4 gives true and 3 gives
				// false.
				_ffd12 = false;
				if (Driver.ReadTable() == 0)
				{
					_ffd12 = (Driver.ValueOfFieldInteger >= 4);
				}

				// Both name and INN must be non-blank. With _ffd12 they go inside the compound tag
				// 1256 with one result check; otherwise they are sent as two separate tags, each
				// checked.
				if (!String.IsNullOrWhiteSpace(organizationName) && !String.IsNullOrWhiteSpace(organizationInn))
				{
					if (_ffd12)
					{
						Driver.TagNumber = 1256; //fiscalAttr- Признак фискализации
						Driver.FNBeginSTLVTag(); //начинает запись составного тег
						SendTag(1227, 7, false, false, organizationName);
						SendTag(1228, 7, false, false, organizationInn);
						Driver.FNSendSTLVTag();
						AssertResult(Sydatra.Hardware.Properties.Resources.SettingCustomerInfo);
					}
					else
					{
						SendTag(1227, 7, true, false, organizationName);
						AssertResult(Sydatra.Hardware.Properties.Resources.AtolPrinter_BeginCheck_WritingOrganizationName);

						SendTag(1228, 7, true, false, organizationInn);
						AssertResult(Sydatra.Hardware.Properties.Resources.AtolPrinter_BeginCheck_WritingOrganizationTin);
					}
				}

				if (taxSystemType.HasValue)
				{
					Driver.TaxType = GetAttr1055(taxSystemType.Value);
					AssertResult(String.Format(Sydatra.Hardware.Properties.Resources.ShtrihPrinter_BeginCheck_SettingTaxSystemForCheck,taxSystemType.Value));
				}

				PrintLines(comment);
			}
			catch //any exceptions
			{
				//если не было использовано окно печати, возвращаю его отображение в исходный режим
				if (!printCheck)
				{
					await SetPrintDocument(true);
				}

				throw;
			}
		}

			/// <summary>
			/// Returns at once unless _isPayOnline. The first loop polls up to 5 times, 300 ms
			/// apart, while the status reads free. The second polls up to 5 times, 500 ms apart,
			/// while it reads busy. The wait is at most about 4 s, and it ends without error even
			/// if the status never changes.
			/// </summary>
			private async Task WaitForPresenterIsFree()
		{
			if (!_isPayOnline)
			{
				return;
			}

			//сначало жду 1-2 сек пока на начало не отобразится сообщение о проведении оплаты
			for (var i = 0; i < 5; i++)
			{
				if (PresenterIsFree())
				{
					await Task.Delay(300);
				}
				else
				{
					break;
				}
			}

			//теперь, когда сообщение появилось, жду пока оно исчезнет (пока оплата не будет отменена)
			for (var i = 0; i < 5; i++)
			{
				if (!PresenterIsFree())
				{
					await Task.Delay(500);
				}
				else
				{
					break;
				}
			}
		}

		private bool PresenterIsFree()
		{
			Driver.GetECRStatus();
			// GetECRStatus refreshes the flags; the result is true only when bit 0x800 of ECRFlags
			// is set.
			return (Driver.ECRFlags & 0x800) == 0x800;
		}
	}
}

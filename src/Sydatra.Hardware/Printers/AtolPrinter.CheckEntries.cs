/*
 * Holds the constructor, the baud-rate mapping used when configuring the driver, and the entry
 * point for adding receipt lines. That entry point rejects Vat.None and picks the _ffd100 path or
 * AddCheckEntryFfd105 from a flag set by the Driver property.
 */
using System.Threading.Tasks;
using RJCP.IO.Ports;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers
{
    public partial class AtolPrinter : TextPrinterBase
    {

        /// <summary>
        /// Standard rates map to the driver's rate index, so 9600 gives 7. Any unlisted value is
        /// passed through unchanged, so 250000 stays 250000.
        /// </summary>
        private int GetBaudRateNumber(int baudRate)
        {
            return baudRate switch
            {
                1200 => 3,
                2400 => 4,
                4800 => 5,
                9600 => 7,
                14400 => 9,
                19200 => 10,
                38400 => 12,
                57600 => 14,
                115200 => 18,
                _ => baudRate
            };
        }

		/// <summary>
		/// Settings and cashier are only stored here. The driver object is created lazily on the
		/// first read of Driver.
		/// </summary>
		public AtolPrinter(ITextDocumentRenderer renderer, IPrinterSettings settings, ICashier cashier)
            : base(renderer)
        {
            _settings = settings;
            _cashier = cashier;
        }

        public override Task<ValidateMarking> AddCheckEntryAsync(
            string text,
            decimal quantity,
            decimal price,
            decimal discount,
            int section,
            Vat vat,
            EntryType entryType,
            PaymentMode paymentMode,
            string inn,
            AgentType? agent,
            string principleName,
            string principlePhone,
            string comment,
            string markingCode)
        {
            // Vat.None is rejected before anything is sent to the driver, so no partial entry is
            // left open.
            if (vat == Vat.None)
            {
                throw new PrinterException(Resources.Printer_Atol_8 + " " + Resources.UnsupportedVat);
            }

		    // _ffd100 is set when Driver is first built, which BeginCheckAsync triggers through
		    // NewDocument before any entries are added.
		    if (_ffd100)
		    {
				AddCheckEntryFfd100(text, quantity, price, discount, section, vat, comment);
			}
		    else
		    {
                AddCheckEntryFfd105(
                    text, quantity, price, discount, section, vat, comment,
                    entryType, paymentMode, agent, principleName, principlePhone, inn);
            }

            // The marking code is not sent to the driver. The result only echoes it with status
            // None.
            return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
        }

        public override Task<ValidateMarking> ValidateMarkAsync(string markingCode)
        {
            return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
        }

        private void AddCheckEntryFfd100(string text, decimal quantity, decimal price, decimal discount, int section,
            Vat vat, string comment)
        {
            // Добавить сущность скидки/наценки.
            Driver.DiscountType = 0;        // Скидка.
            Driver.DiscountValue = (double)discount;
            Driver.Name = text;             // 1030.
            Driver.Quantity = (double)quantity;
            Driver.Price = (double)price;
            Driver.TaxTypeNumber = GetVat100(vat);
            Driver.Department = section; // Какая группы.

            // BeginCheckAsync set CheckType to the enum value plus one. Only the value 1 registers
            // a sale line; any other type goes through Return.
            if (Driver.CheckType == 1)
            {
                Driver.Registration();
            }
            else
            {
                Driver.Return();
            }

		    AssertResult(Resources.AtolPrinter_AddCheckEntryFfd100_AddingCheckEntry);

            PrintLines(comment);
        }

	    private int GetVat100(Vat vat)
	    {
		    // A VatConvert entry keyed by the Vat's integer value overrides the default. Without
		    // one the result is that value plus one, so a Vat with value 2 gives 3.
		    if (_settings.VatConvert != null
            && _settings.VatConvert.TryGetValue((int) vat, out var taxType))
		    {
			    return taxType;
		    }
		    
		    return (int) vat + 1;
	    }
    }
}

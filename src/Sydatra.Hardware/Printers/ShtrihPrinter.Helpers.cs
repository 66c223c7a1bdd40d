/*
 * Holds helpers shared by the other parts of the printer. The constructor stores the settings and
 * cashier, and GetBaudRateNumber maps a baud rate to the driver's index. AssertResult turns a
 * nonzero driver ResultCode into a PrinterException after resetting the device with
 * CancelCheckIfOpen. The WriteTable overloads set table, row and optional field before writing,
 * and AddCashierData sends the cashier's name and INN as tags, checking each.
 */
using System.Runtime.CompilerServices;
using Sydatra.Hardware.Properties;
using Microsoft.CSharp.RuntimeBinder;

namespace Sydatra.Hardware.Printers
{
    public partial class ShtrihPrinter : TextPrinterBase
    {


        /// <summary>
        /// Maps the supported rates, in ascending order, to 0..6, e.g. 9600 gives 2. Any other
        /// rate, such as 14400, throws.
        /// </summary>
        private int GetBaudRateNumber(int baudRate)
        {
            switch (baudRate)
            {
                case 2400:
                    return 0;
                case 4800:
                    return 1;
                case 9600:
                    return 2;
                case 19200:
                    return 3;
                case 38400:
                    return 4;
                case 57600:
                    return 5;
                case 115200:
                    return 6;
                default:
                    throw new PrinterException($"{Resources.Printer_Shtrih} Unsuppotred BaudRate: {baudRate}");
            }
        }

        public ShtrihPrinter(ITextDocumentRenderer renderer, IPrinterSettings settings, ICashier cashier) : base(renderer)
        {
            _settings = settings;
            _cashier = cashier;
        }

        /// <summary>
        /// The cancel calls run without checking ResultCode, so a failure in any step is ignored.
        /// The pair of cancels is repeated after ContinuePrint, and WaitForPrinting comes last.
        /// </summary>
        private void CancelCheckIfOpen()
        {
            // Сброс
            Driver.FNCancelDocument();
            Driver.SysAdminCancelCheck();
            Driver.ContinuePrint();
            Driver.FNCancelDocument();
            Driver.SysAdminCancelCheck();
            Driver.WaitForPrinting();
        }

        protected override void Dispose(bool disposing)
        {
            // Uses the _driver field rather than Driver, so disposing never creates or connects a
            // driver object.
            base.Dispose(disposing);
            _driver?.Disconnect();
            _driver = null;
        }

        private void AssertResult(string reason)
        {
            if (Driver.ResultCode == 0)
                return;
            // The code and description are read before CancelCheckIfOpen because those calls
            // replace the driver's ResultCode.
            var resultCode = (int)Driver.ResultCode;
            object description = Driver.ResultCodeDescription;

            CancelCheckIfOpen();

            throw new PrinterException(resultCode, string.Format("{0} {1}: [{2}] {3}", Resources.Printer_Shtrih, reason, resultCode, description));
        }

        private void WriteTable(int tableNumber, int rowNumber, int? fieldNumber, string value)
        {
            // Writes straight to _driver, so Driver must already have been accessed. A null
            // fieldNumber leaves FieldNumber as it was last set.
            _driver.TableNumber = tableNumber;
            _driver.RowNumber = rowNumber;
            if (fieldNumber != null) _driver.FieldNumber = fieldNumber.Value;
            _driver.ValueOfFieldString = value;
            _driver.WriteTable();
        }

        private void WriteTable(int tableNumber, int rowNumber, int? fieldNumber, int value)
        {
            _driver.TableNumber = tableNumber;
            _driver.RowNumber = rowNumber;
            if (fieldNumber != null) _driver.FieldNumber = fieldNumber.Value;
            _driver.ValueOfFieldInteger = value;
            _driver.WriteTable();
        }

        private void WriteTable(int tableNumber, int rowNumber, int? fieldNumber, PrintMode printMode)
        {
            WriteTable(tableNumber, rowNumber, fieldNumber, (int)printMode);
        }

        private void AddCashierData(bool forReceipit)
        {
            if (!string.IsNullOrEmpty(_cashier.Name))
            {
                // The name is sent when it is merely non-empty, while the INN below is skipped
                // when it is only whitespace.
                SendTag(1021, 7, forReceipit, !forReceipit, _cashier.Name);
                AssertResult(string.Format(Resources.AtolPrinter_SetMode_WritingCashierName0, _cashier.Name));
            }

            if (!string.IsNullOrWhiteSpace(_cashier.Inn))
            {
                SendTag(1203, 7, forReceipit, !forReceipit, _cashier.Inn);
                AssertResult(string.Format(Resources.AtolPrinter_SetMode_WritingCashierINN0, _cashier.Inn));
            }
        }
    }
}

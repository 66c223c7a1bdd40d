/*
 * Closes the open Shtrih check. It merges payments by type, prints the footer, clears and fills
 * the driver's payment sums, closes the check and reads the document number and fiscal sign. It
 * then queries the session, fiscal storage, registration number, serial number and INN. Every
 * field has a default in case a query fails, and all work is synchronous.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Принтер Штрих-М
    /// </summary>
    public partial class ShtrihPrinter : TextPrinterBase
    {
        /// <inheritdoc />
        public override Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays)
        {
            // Payments of the same type are summed, so Cash 50 and Cash 30 become one Cash payment
            // of 80.
            pays = (from pay in pays
                    group pay by pay.Type into g
                    select new Pay(g.Sum(x => x.Amount), g.Key)).ToArray();

            PrintLines(footer);

            // Every sum and tax register is zeroed, so values from an earlier check cannot carry
            // over into this one.
            Driver.Summ1 = 0;
            Driver.Summ2 = 0;
            Driver.Summ3 = 0;
            Driver.Summ4 = 0;
            Driver.Summ5 = 0;
            Driver.Summ6 = 0;
            Driver.Summ7 = 0;
            Driver.Summ8 = 0;
            Driver.Summ9 = 0;
            Driver.Summ10 = 0;
            Driver.Summ11 = 0;
            Driver.Summ12 = 0;
            Driver.Summ13 = 0;
            Driver.Summ14 = 0;
            Driver.Summ15 = 0;
            Driver.Summ16 = 0;
            Driver.TaxValue1 = 0;
            Driver.TaxValue2 = 0;
            Driver.TaxValue3 = 0;
            Driver.TaxValue4 = 0;
            Driver.TaxValue5 = 0;
            Driver.TaxValue6 = 0;

            // Zero amounts are skipped. Advance and Credit go to different Summ registers when
            // _isKZ is set.
            foreach (var pay in pays.Where(x => x.Amount != 0))
            {
                switch (pay.Type)
                {
                    case CheckPaymentType.Electronic:
                        Driver.Summ1 = pay.Amount;
                        AssertResult(String.Format(Resources.ShtrihPrinter_CloseCheck_PayngWithType0AndAmount1, pay.Type, pay.Amount));
                        break;
                    case CheckPaymentType.Cash:
                        Driver.Summ16 = pay.Amount;
                        AssertResult(String.Format(Resources.ShtrihPrinter_CloseCheck_PayngWithType0AndAmount1, pay.Type, pay.Amount));
                        break;
                    case CheckPaymentType.Advance:
                        if (!_isKZ)
                            Driver.Summ5 = pay.Amount;
                        else
                            Driver.Summ2 = pay.Amount;
                        AssertResult(String.Format(Resources.ShtrihPrinter_CloseCheck_PayngWithType0AndAmount1, pay.Type, pay.Amount));
                        break;
                    case CheckPaymentType.Oncoming:
                        Driver.Summ14 = pay.Amount;
                        AssertResult(String.Format(Resources.ShtrihPrinter_CloseCheck_PayngWithType0AndAmount1, pay.Type, pay.Amount));
                        break;
                    case CheckPaymentType.Credit:
                        if (!_isKZ)
                            Driver.Summ15 = pay.Amount;
                        else
                            Driver.Summ4 = pay.Amount;
                        AssertResult(String.Format(Resources.ShtrihPrinter_CloseCheck_PayngWithType0AndAmount1, pay.Type, pay.Amount));
                        break;
                    default:
                        // Any other payment type throws before FNCloseCheckEx, so the check stays
                        // open.
                        throw new Exception();
                }
            }

            Driver.FNCloseCheckEx();
            AssertResult(Resources.ShtrihPrinter_CloseCheck_ClosingCheck);

            // These are read right after the close, before EndDocument and WaitForPrinting. They
            // stay dynamic and are converted when they are assigned to the int Fd and string Fp.
            dynamic fd = Driver.DocumentNumber;
            dynamic fp = Driver.FiscalSignAsString;

            Driver.EndDocument();
            Driver.WaitForPrinting();

            Driver.Password = 30;
            // Defaults: the local time, zero shift and check, and empty strings. Each one stays if
            // its query below fails.
            var dateTime = DateTime.Now;
            int shift = 0, ckeck = 0;
            string fn = String.Empty,
                regPrinterNumber = String.Empty,
                printerNumber = String.Empty,
                inn = String.Empty;
            // The empty catch swallows any exception, so values already read are kept, the rest
            // keep their defaults, and CheckData.Exception is not set.
            try
            {
                //смена и чек
                if (Driver.FNGetCurrentSessionParams() == 0)
                {
                    shift = Driver.SessionNumber;
                    ckeck = Driver.ReceiptNumber;
                }

                //номер ФН, дата и время
                if (Driver.FNGetStatus() == 0)
                {
                    fn = Driver.SerialNumber;
                    var dt = Driver.Date;
                    var t = Driver.Time;
                    // The date parts come from Date and the time parts from Time.
                    dateTime = new DateTime(dt.Year, dt.Month, dt.Day, t.Hour, t.Minute, t.Second);
                }

                //регистрационный номер
                if (Driver.GetLongSerialNumberAndLongRNM() == 0)
                {
                    regPrinterNumber = Driver.RNM;
                }

                //регистрационный номер
                if (String.IsNullOrEmpty(regPrinterNumber))
                {
                    Driver.TableNumber = 18;
                    Driver.FieldNumber = 3;
                    Driver.RowNumber = 1;
                    if (Driver.ReadTable() == 0)
                        regPrinterNumber = Driver.ValueOfFieldString;
                }

                //заводской номер и ИНН
                if (Driver.GetECRStatus() == 0)
                {
                    printerNumber = Driver.SerialNumber;
                    // Leading zeros are dropped, so "0012345" becomes "12345".
                    inn = Driver.INN.TrimStart('0');
                }

                //заводской номер из таблицы
                Driver.TableNumber = 18;
                Driver.FieldNumber = 1;
                Driver.RowNumber = 1;
                if (Driver.ReadTable() == 0)
                {
                    var tableSerialNumber = Driver.ValueOfFieldString;
                    // The table value replaces the serial number when it contains it, for example
                    // "00001234" contains "1234". An empty serial number is always contained, so
                    // the table value is then used.
                    if (tableSerialNumber.Contains(printerNumber))
                    {
                        printerNumber = tableSerialNumber;
                    }
                }
            }
            catch
            {
            }

            return Task.FromResult(new CheckData
            {
                RegPrinterNumber = regPrinterNumber,
                PrinterNumber = printerNumber,
                CheckNumber = ckeck,
                ShiftNumber = shift,
                Inn = inn,
                Fn = fn,
                Fd = fd,
                Fp = fp,
                DateAndTime = dateTime
            });
        }
    }
}

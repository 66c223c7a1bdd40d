/*
 * Reads back the data of the check just closed into a CheckData: serial, check, shift and document
 * numbers, fiscal sign, two stored tags, timestamp and the storage parameter. Any read failure is
 * kept in its Exception field instead of being thrown, so callers get whatever was read before the
 * failure.
 */
using Sydatra.Hardware.Printers;
using System;

namespace Sydatra.Hardware.Printers;
public partial class AtolPrinter : TextPrinterBase, IPrinter, IHardware, INotificator, IState, IDisposable
{
    private CheckData TryGetCheckData()
    {
        // DateTime.Now is the fallback when the driver's date parts cannot form a valid DateTime.
        var ret = new CheckData()
        {
            DateAndTime = DateTime.Now
        };
        try
        {
            dynamic driver = Driver;
            driver.GetRecord();
            driver.RegisterNumber = 51;
            driver.GetRegister();
            ret.PrinterNumber = driver.SerialNumber;
            ret.CheckNumber = driver.CheckNumber;
            ret.ShiftNumber = driver.Session + 1;
            ret.Fd = driver.DocNumber;
            ret.Fp = driver.FiscalSign;
            driver.AttrNumber = 1018;
            driver.ReadAttribute();
            ret.Inn = driver.AttrValue;
            driver.AttrNumber = 1037;
            driver.ReadAttribute();
            ret.RegPrinterNumber = driver.AttrValue;
            try
            {
                // Out-of-range date parts are ignored and keep the fallback time. Other errors are
                // recorded while reading continues.
                ret.DateAndTime = new DateTime(driver.Year, driver.Month, driver.Day, driver.Hour, driver.Minute, driver.Second);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (Exception ex)
            {
                ret.Exception = ex;
            }
            try
            {
                driver.ValuePurpose = 0;
            }
            catch (ContextMarshalException ex)
            {
                ret.Exception = ex;
            }
            // The storage parameter is read only when ValuePurpose reads back as 0 after being
            // set.
            if (driver.ValuePurpose == 0)
            {
                driver.ReadFNParam();
                ret.Fn = driver.InboundStream;
            }
        }
        catch (Exception ex)
        {
            ret.Exception = ex;
        }
        return ret;
    }
}

using Sydatra.Hardware.Printers;
using System;

namespace Sydatra.Hardware.Printers;
public partial class AtolPrinter : TextPrinterBase, IPrinter, IHardware, INotificator, IState, IDisposable
{
    private CheckData TryGetCheckData()
    {
        var ret = new CheckData()
        {
            DateAndTime = DateTime.Now
        };
        try
        {
            dynamic d = Driver;
            d.GetRecord();
            d.RegisterNumber = 51;
            d.GetRegister();
            ret.PrinterNumber = d.SerialNumber;
            ret.CheckNumber = d.CheckNumber;
            ret.ShiftNumber = d.Session + 1;
            ret.Fd = d.DocNumber;
            ret.Fp = d.FiscalSign;
            d.AttrNumber = 1018;
            d.ReadAttribute();
            ret.Inn = d.AttrValue;
            d.AttrNumber = 1037;
            d.ReadAttribute();
            ret.RegPrinterNumber = d.AttrValue;
            try
            {
                ret.DateAndTime = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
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
                d.ValuePurpose = 0;
            }
            catch (ContextMarshalException ex)
            {
                ret.Exception = ex;
            }
            if (d.ValuePurpose == 0)
            {
                d.ReadFNParam();
                ret.Fn = d.InboundStream;
            }
        }
        catch (Exception ex)
        {
            ret.Exception = ex;
        }
        return ret;
    }
}

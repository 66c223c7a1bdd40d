/*
 * Probes for the driver by creating and disposing an Fptr, and gives the base printing logic a new
 * Fptr on each request.
 */
using Atol.Drivers10.Fptr;
using System;

namespace Sydatra.Hardware.Printers
{
    public class Atol10Printer : Atol10PrinterBase
    {
        public Atol10Printer(ITextDocumentRenderer renderer, IPrinterSettings printerSettings, ICashier cashier)
            : base(renderer, printerSettings, cashier)
        {
            
        }
        
        public static bool IsDriverInstalled(out Exception error)
        {
            try
            {
                // Creating the object is the whole check; any exception is reported as not
                // installed and returned through error.
                using (var fptr = new Fptr())
                {
                    error = null;
                    return true;
                }
            }
            catch (Exception ex)
            {
                error = ex;
                return false;
            }
        }
        protected override IFptr GetFptr() => new Fptr();
    }
}

/*
 * Decides whether the Atol printer can work. After reading the current mode, it reads seven status
 * flags and one register, and adds one resource line for each problem to a message. It then resets
 * the mode and throws a single PrinterException that lists every problem found.
 */
using System;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Atol.Drivers10.Fptr;

namespace Sydatra.Hardware.Printers
{
    public partial class AtolPrinter : TextPrinterBase
    {
        public override Task ReadyAsync()
        {
            string message = String.Empty;
            Driver.GetCurrentMode();
            // A failed mode read throws here through AssertResult, before any flag is looked at.
            AssertResult(Sydatra.Hardware.Properties.Resources.AtolPrinter_Ready_ReadingCurrentPrinterMode);
            var outOfPaper = Driver.OutOfPaper;
            if (outOfPaper == true)
            {
                message = message + Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_НетБумагиN + Environment.NewLine;
            }
            
            // The driver flag reports a failure, so it is negated: networkStatus true means the
            // link is fine, which is why it is tested against false.
            var networkStatus = !Driver.PrinterConnectionFailed;
            if (networkStatus == false)
            {
                message = message + Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_НетСвязиСПринтеромN + Environment.NewLine;
            }

            var errorStatus = Driver.PrinterMechanismError;
            if (errorStatus == true)
            {
                message = message + Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_ОшибкаПечатающегоУстройстваN + Environment.NewLine;
            }

            var cutterErrorStatus = Driver.PrinterCutMechanismError;
            if (cutterErrorStatus == true)
            {
                message = message + Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_ОшибкаОтрезчикаN + Environment.NewLine;
            }

            var overHeatErrorStatus = Driver.PrinterOverheatError;
            if (overHeatErrorStatus == true)
            {
                message = message + Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_ПерегревПечатнойГоловкиN + Environment.NewLine;
            }

            var coverStatus = Driver.CoverOpened;
            if (coverStatus == true)
            {
                message = message + Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_ОткрытаКрышкаN + Environment.NewLine;
            }

            var batteryStatus = Driver.BatteryLow;
            if (batteryStatus == true)
            {
                message = message + Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_АккумуляторРазряженN + Environment.NewLine;
            }

            Driver.RegisterNumber = 18;
            Driver.GetRegister();
            bool shiftStatus = true;
            // A result of -12 from the register read is passed over with no result check, and
            // shiftStatus stays true, so that case never adds the shift line. Any other nonzero
            // result throws through AssertResult.
            if (Driver.ResultCode != -12)
            {
                AssertResult(Sydatra.Hardware.Properties.Resources.AtolPrinter_Ready_ReadingRegister);
                shiftStatus = (bool)!Driver.SessionExceedLimit;
            }
            if (shiftStatus == false)
            {
                message = message + Sydatra.Hardware.Properties.Resources.AtolPrinter_IsReady_СменаПревысила24ЧасаN + Environment.NewLine;
            }

            Driver.ResetMode();

            // Each flag is compared with its good value, and one bad flag is enough to throw. For
            // example, paper out plus cover open gives the Printer_Atol_8 prefix, a space and two
            // lines, each ending in a newline.
            if (!(outOfPaper == false && networkStatus == true && errorStatus == false && cutterErrorStatus == false
                && overHeatErrorStatus == false && coverStatus == false && batteryStatus == false && shiftStatus == true))
            {
                throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_8 + " " + message);
            }
            return Task.CompletedTask;
        }
    }
}

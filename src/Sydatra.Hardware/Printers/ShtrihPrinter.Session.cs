/*
 * Opens the fiscal session when needed and takes cash out. OpenSessionIfNeeded reads the session
 * state; for an open session in ECR mode 3, it closes that session first. It then opens a new
 * session when the state is 0 and restores print mode in finally.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers
{
    public partial class ShtrihPrinter : TextPrinterBase
    {
        public override Task CashOutAsync(decimal sum)
        {
            CancelCheckIfOpen();
            Driver.Summ1 = sum;
            Driver.CashOutcome();
            AssertResult(Resources.AtolPrinter_CashOut_CashOut);
            return Task.CompletedTask;
        }

        public override Task OpenSessionAsync()
        {
            return OpenSessionIfNeeded(true);
        }

        private async Task OpenSessionIfNeeded(bool printReport)
        {
            try
            {
                Driver.FNGetStatus();
                // State 1 with any ECR mode other than 3 keeps the open session, and the return
                // still runs the finally block.
                if (Driver.FNSessionState == 1)
                {
                    Driver.GetShortECRStatus();
                    if (!(Driver.ECRMode == 3))
                        return;
                    await CloseSession(printReport);
                    // The state is re-read so the check below sees the closed session.
                    Driver.FNGetStatus();
                }

                if (Driver.FNSessionState == 0)
                {
                    await SetPrintDocument(printReport);
                    Driver.FNBeginOpenSession();
                    AssertResult(Resources.ShtrihPrinter_OpenSessionIfNeeded_BeginOpenSession);
                    AddCashierData(true);
                    Driver.FNOpenSession();
                    AssertResult(Resources.ShtrihPrinter_Error_Open_Session_Or_Already_Open);
                }
            }
            finally
            {
                if (!printReport)
                    await SetPrintDocument(true);
            }

        }
    }
}

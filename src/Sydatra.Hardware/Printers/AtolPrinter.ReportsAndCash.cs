/*
 * Runs X and Z reports, cash deposits and withdrawals, and session opening on the fiscal driver.
 * Each public operation calls NewDocument with a mode number, sets driver properties, runs the
 * command, checks ResultCode through AssertResult, then calls ResetMode. All work is synchronous
 * and returns an already completed task.
 */
using Sydatra.Hardware.Properties;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    public partial class AtolPrinter : TextPrinterBase, IPrinter
    {
        protected void WriteAttribute(int attrNumber, string attrValue, string errorHeader)
        {
            // Both attribute properties must be set before WriteAttribute runs, because the driver
            // reads them then.
            Driver.AttrNumber = attrNumber;
            Driver.AttrValue = attrValue;
            Driver.WriteAttribute();
            AssertResult(errorHeader);
        }

        public override Task ReportAsync(ReportType report)
        {
            // X selects mode 2, while Z or any other value selects 3, so an unknown type still
            // opens and resets a document but prints nothing.
            NewDocument(report == ReportType.X ? 2 : 3);
            if (report == ReportType.X)
            {
                Driver.ReportType = 2;
                Driver.Report();
                AssertResult(Resources.AtolPrinter_Report_PrintingXReport);
            }
            if (report == ReportType.Z)
            {
                Driver.ReportType = 1;
                Driver.Report();
                AssertResult(Resources.AtolPrinter_Report_PrintingZReport);
            }
            Driver.ResetMode();
            return Task.CompletedTask;
        }

        public override Task CashInAsync(decimal sum)
        {
            NewDocument(1);
            // The decimal becomes a double, so amounts keep only double precision.
            Driver.Summ = (double)sum;
            Driver.CashIncome();
            AssertResult(Resources.AtolPrinter_CashIn_CashIncome);
            Driver.ResetMode();
            return Task.CompletedTask;
        }

        public override Task CashOutAsync(decimal sum)
        {
            NewDocument(1);
            Driver.Summ = (double)sum;
            Driver.CashOutcome();
            AssertResult(Resources.AtolPrinter_CashOut_CashOut);
            Driver.ResetMode();
            return Task.CompletedTask;
        }

        public override Task OpenSessionAsync()
        {
            NewDocument(1);
            OpenSessionInternal();
            Driver.ResetMode();
            return Task.CompletedTask;
        }

        private void OpenSessionInternal()
        {
            Driver.OpenSession();
            // Result code -3837 skips the assertion, so it does not count as a failure.
            if (Driver.ResultCode != -3837)
            {
                AssertResult(Resources.AtolPrinter_OpenSession_OpeningSession);
            }
        }
    }
}

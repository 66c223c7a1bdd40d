/*
 * Checks marking codes with the fiscal storage and translates driver status codes into resource
 * texts. It also maps VAT and tax-system enums to driver numbers and runs X/Z reports and cash-in.
 * ValidateMarkInternalAsync runs the check on a pool thread and then accepts or declines the code.
 * CloseSession switches the print mode through SetPrintDocument before closing the session and
 * restores it afterwards.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Linq.Expressions;

using Microsoft.CSharp.RuntimeBinder;

namespace Sydatra.Hardware.Printers
{
    public partial class ShtrihPrinter : TextPrinterBase
    {
        /* Отправляет в ККМ команду проверки кода маркировки и возвращает результат проверки.*/
        private Task<ValidateMarking> ValidateMarkInternalAsync(string markingCode, string text, bool accept)
        {
            // The whole exchange runs inside Task.Run, so the driver is called from a pool thread
            // and every exception surfaces through the returned task.
            return Task.Run(() =>
            {
                try
                {
                    // Any code still pending from an earlier check is declined first, so each
                    // check starts clean.
                    Driver.FNDeclineMarkingCode();
                    Driver.Password = 30;
                    /* Проверяемый штрих-код */
                    Driver.BarCode = markingCode;
                    // Sell checks use item status 1 and all other check types use 3, taken from
                    // _checkType, which must be set before the call.
                    Driver.ItemStatus = _checkType == CheckType.Sell ? 1 : 3;
                    Driver.CheckItemMode = 0;
                    /* Тип кода маркировки */
                    Driver.MarkingType = 0x444D;

                    Driver.DivisionalQuantity = false;

                    Driver.FNCheckItemBarcode2();

                    // All status values are read before accepting or declining, since those calls
                    // run new driver commands.
                    var checkingStatus = (KMServerCheckingStatus)Driver.KMServerCheckingStatus;
                    int onLineErrorStatus = Driver.KMServerErrorCode;
                    var onLineErrorText = GetMKStringOnlineError(onLineErrorStatus);
                    int localResultStatus = Driver.CheckItemLocalResult;
                    int localResultError = Driver.CheckItemLocalError;
                    var localErrorText = GetMKStringLocalError(localResultError);

                    // Only acceptance is checked with AssertResult; a failed decline is not
                    // reported.
                    if (accept)
                    {
                        Driver.FNAcceptMakringCode();
                        AssertResult(string.Format(Properties.Resources.AcceptMarkingCode0For1, markingCode, text));
                    }
                    else
                        Driver.FNDeclineMarkingCode();

                    return new ValidateMarking(markingCode, checkingStatus, onLineErrorStatus, onLineErrorText, localResultStatus, localResultError, localErrorText);
                }
                catch (RuntimeBinderException exc)
                {
                    throw new PrinterException(Properties.Resources.Printer_Shtrih + " " +
                                                Properties.Resources.ToWorkWithMarkedGoodsYouNeedToUpdateTheKKTShtrikhMDriverToVersion517, exc);
                }
                catch (PrinterException)
                {
                    // A PrinterException from AssertResult passes through unchanged, while any
                    // other exception below is wrapped with the printer prefix.
                    throw;
                }
                catch (Exception exc)
                {
                    throw new PrinterException(Properties.Resources.Printer_Shtrih + " " + exc.Message, exc);
                }
            });
        }

        /// <summary>
        /// Maps the local check error codes 0–4 to texts; any other code, e.g. 7, gives the
        /// formatted unknown-code text.
        /// </summary>
        private string GetMKStringLocalError(int status)
        {
            switch (status)
            {
                case 0:
                    return Properties.Resources.MarkingCodeCheckedInFN;
                case 1:
                    return Properties.Resources.KMOfThisTypeIsNotSubjectToVerificationInTheFederalTaxService;
                case 2:
                    return Properties.Resources.TheFNDoesNotContainTheKeyToVerifyTheVerificationCodeOfThisCM;
                case 3:
                    return Properties.Resources.ValidationIsNotPossibleBecauseGS1ApplicationIDs91AndOr92AreMissingOrAreNotInTheCorrectFormat;
                case 4:
                    return Properties.Resources.InternalErrorInFNWhenCheckingThisCM;
                default:
                    return string.Format(Properties.Resources.UnknownErrorCode0, status);
            }
        }

        /// <summary>
        /// Same mapping for the online check codes 0–5, with the unknown-code text for anything
        /// else.
        /// </summary>
        private string GetMKStringOnlineError(int status)
        {
            switch (status)
            {
                case 0:
                    return Properties.Resources.StatusChangedSuccessfully;
                case 1:
                    return Properties.Resources.КИЗОтсутствуетВБазеСерверыСКЗКМИлиКИЗОтсутствуетВБазеИСМ;
                case 2:
                    return Properties.Resources.KIZFormatIsNotCorrect;
                case 3:
                    return Properties.Resources.IPPCCryptographicCheckWasNegative;
                case 4:
                    return Properties.Resources.KIZHasAStatusInTheSKZKMServersDatabaseThatIsIncompatibleWithTheRequestedChange;
                case 5:
                    return Properties.Resources.ErrorsFoundInAttachmentList;
                default:
                    return string.Format(Properties.Resources.UnknownErrorCode0, status);
            }
        }

        /// <summary>
        /// Writes each UTF-8 byte as two lowercase hex digits followed by "h": "A" becomes "41h",
        /// and a two-byte character yields two such groups.
        /// </summary>
        public static string UtfToHex(string utfString)
        {
            byte[] utfBytes = Encoding.UTF8.GetBytes(utfString);
            StringBuilder hex = new StringBuilder();
            foreach (byte bt in utfBytes)
            {
                hex.AppendFormat("{0:x2}h", bt);
            }


            return hex.ToString();
        }



        /// <summary>
        /// Maps each VAT rate to the driver's tax number, which does not follow enum order: Vat20
        /// gives 5 and Vat0 gives 3. An unlisted value throws.
        /// </summary>
        private object GetVat(Vat vat)
        {
            switch (vat)
            {
                case Vat.None: return 1;
                case Vat.Vat10: return 2;
                case Vat.Vat20: return 5;
                case Vat.Vat20120: return 6;
                case Vat.Vat0: return 3;
                case Vat.Vat10110: return 4;
                default: throw new InvalidOperationException($"Unknown vat: {vat}");
            }
        }

        /// <summary>
        /// Each tax system maps to a distinct power of two, e.g. Patent gives 32; an unlisted value
        /// throws.
        /// </summary>
        private int GetAttr1055(TaxSystemType value)
        {
            switch (value)
            {
                case TaxSystemType.General: return 1;
                case TaxSystemType.Simplified: return 2;
                case TaxSystemType.IncomeWithoutCosts: return 4;
                case TaxSystemType.Imputed: return 8;
                case TaxSystemType.Agricultural: return 16;
                case TaxSystemType.Patent: return 32;
                default: throw new InvalidOperationException($"Unknown tax system type: {value}");
            }
        }

        /// <summary>
        /// Both report types start by resetting any open document. Types other than X and Z do
        /// nothing further.
        /// </summary>
        public override async Task ReportAsync(ReportType type)
        {
            CancelCheckIfOpen();
            Driver.Password = 30;
            if (type == ReportType.X)
            {
                Driver.PrintReportWithoutCleaning();
                AssertResult(Properties.Resources.AtolPrinter_Report_PrintingXReport);
            }
            if (type == ReportType.Z)
            {
                await CloseSession(true);
            }
        }

        /// <summary>
        /// The print mode is set before the session-closing commands, so the Z report is printed or
        /// suppressed as asked.
        /// </summary>
        private async Task CloseSession(bool printReport)
        {
            try
            {
                await SetPrintDocument(printReport);
                Driver.FNBeginCloseSession();
                AssertResult(Properties.Resources.ShtrihPrinter_ReportAsync_BeginCloseSession);
                AddCashierData(true);
                Driver.FNCloseSession();
                AssertResult(Properties.Resources.AtolPrinter_Report_PrintingZReport);
            }
            finally
            {
                // When printing was turned off, print mode is restored even if closing failed, so
                // later documents print.
                if (!printReport)
                    await SetPrintDocument(true);
            }
        }

        public override Task CashInAsync(decimal sum)
        {
            CancelCheckIfOpen();
            // Summ1 carries the amount that the CashIncome command deposits.
            Driver.Summ1 = sum;
            Driver.CashIncome();
            AssertResult(Properties.Resources.AtolPrinter_CashIn_CashIncome);
            return Task.CompletedTask;
        }
    }
}

/*
 * Adds one item to the open Shtrih check. The agent data is checked, the marking code is
 * validated, and the item is registered with FNOperation. The FFD 1.2 measure tag, the marking
 * code and the agent tags then follow, each after the item. The discount and comment are printed
 * as text, and the result of marking validation is returned.
 */
using System;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
using System.Data.SqlTypes;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers {
    /// <summary>
    /// Object wrap for Shtrih drivers
    /// More info:
    /// FFD 1.2: http://v5.fptr.online/index.php?cid=2861
    /// Marking : http://v5.fptr.online/index.php?cid=3136
    /// </summary>
    public partial class ShtrihPrinter : TextPrinterBase {


        public override async Task<ValidateMarking> AddCheckEntryAsync(
            string text,
            decimal quantity,
            decimal price,
            decimal discount,
            int section,
            Vat vat,
            EntryType type,
            PaymentMode mode,
            string inn,
            AgentType? agent,
            string principleName,
            string principlePhone,
            string comment,
            string markingCode) {
            // All three agent checks run before any driver call, so missing principal data throws
            // without changing the open check.
            if (agent.HasValue && string.IsNullOrWhiteSpace(principleName))
                throw new PrinterException(Properties.Resources.Printer_Shtrih + ' ' + Properties.Resources.AtolPrinter_AddCheckEntryFfd105_PrincipleNameShouldBeProvidedForAgentSell);
            if (agent.HasValue && string.IsNullOrWhiteSpace(principlePhone))
                throw new PrinterException(Properties.Resources.Printer_Shtrih + ' ' + Properties.Resources.AtolPrinter_AddCheckEntryFfd105_PrinciplePhoneShouldBeProvidedForAgentSell);
            if (agent.HasValue && string.IsNullOrWhiteSpace(inn))
                throw new PrinterException(Properties.Resources.Printer_Shtrih + ' ' + Properties.Resources.AtolPrinter_AddCheckEntryFfd105_PrincipleINNShouldBeProvidedForAgentSell);

            ValidateMarking validateMarking = null;
            if (!string.IsNullOrWhiteSpace(markingCode)) {
                // Validation comes before the item is registered, so a failure here leaves the
                // check without this item.
                validateMarking = await ValidateMarkInternalAsync(markingCode, text, true);
            }

            Driver.StringForPrinting = text;
            Driver.Quantity = (double)quantity;
            // The discount is folded into the unit price. For example, price 100, quantity 3 and
            // discount 30 give (300 - 30) / 3 = 90. A quantity of 0 throws DivideByZeroException
            // from the decimal division.
            Driver.Price = (price * quantity - discount) / quantity;
            Driver.Tax1 = GetVat(vat);
            Driver.Department = section;
            Driver.PaymentItemSign = (int)type;
            Driver.PaymentTypeSign = (int)mode;
            Driver.FNOperation();
            AssertResult(Properties.Resources.AtolPrinter_AddCheckEntryFfd100_AddingCheckEntry);

            // _ffd12 is the value BeginCheckAsync read from table 17, so that method must have run
            // for the current check.
            if (_ffd12) {
                // Мера количества предмета расчета
                SendTag(2108, 0, true, true, 0);
                AssertResult(Properties.Resources.SettingMeasurmentUnit);
            }

            if (!string.IsNullOrWhiteSpace(markingCode)) {
                Driver.BarCode = markingCode;
                Driver.FNSendItemBarcode();
                AssertResult(Properties.Resources.SendMarkingCode);
            }

            // The agent type goes as an integer with tag 1222 and the INN with tag 1226. Phone and
            // name go inside compound tag 1224, with one result check after the compound is sent.
            if (agent != null) {
                SendTag(1222, 0, true, true, Convert.ToInt32(agent.Value));
                SendTag(1226, 7, true, true, inn);

                Driver.TagNumber = 1224;

                Driver.FNBeginSTLVTag();

                SendTag(1171, 7, false, false, principlePhone);
                SendTag(1225, 7, false, false, principleName);
                Driver.FNSendSTLVTagOperation();
                AssertResult(Properties.Resources.AtolPrinter_AddCheckEntryFfd105_WritingPrincipleTags);
            }

            // The discount is already in the price, so this only prints it as a line of text.
            if (discount != 0m) {
                PrintLines(string.Format(Properties.Resources.ShtrihPrinter_AddCheckEntryAsync_Discount0, discount));
            }
            PrintLines(comment);
            // The result is null when no marking code was given.
            return validateMarking;
        }

        public override Task<ValidateMarking> ValidateMarkAsync(string markingCode) => ValidateMarkInternalAsync(markingCode, null, false);
    }
}

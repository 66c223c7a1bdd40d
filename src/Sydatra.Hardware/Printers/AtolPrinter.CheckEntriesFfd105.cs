/*
 * Builds fiscal receipt entries through the shared Driver object. AddCheckEntryFfd105 validates
 * agent data, opens an item, sets its fields and optional agent tags, closes it and prints the
 * comment. GetVat105 maps the Vat enum to the driver's tax type number. NewDocument sets the
 * printer mode, then starts a document, checking the driver result after each step.
 */
using Sydatra.Hardware.Properties;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;

namespace Sydatra.Hardware.Printers;

public partial class AtolPrinter : TextPrinterBase
{
    private void AddCheckEntryFfd105(string text, decimal quantity, decimal price, decimal discount, int section, Vat vat, string? comment, EntryType type, PaymentMode mode, AgentType? agent, string? principleName, string? principlePhone, string? inn)
    {
        // When agent is set, principal name, phone and tax number must all be non-blank. These
        // checks run before BeginItem, so a failure leaves no half-open item in the driver.
        if ((agent != null) && (string.IsNullOrWhiteSpace(principleName)))
        {
            throw new PrinterException($"{Resources.Printer_Atol_8} {Resources.AtolPrinter_AddCheckEntryFfd105_PrincipleNameShouldBeProvidedForAgentSell}");
        }
        if ((agent != null) && (string.IsNullOrWhiteSpace(principlePhone)))
        {
            throw new PrinterException($"{Resources.Printer_Atol_8} {Resources.AtolPrinter_AddCheckEntryFfd105_PrinciplePhoneShouldBeProvidedForAgentSell}");
        }
        if ((agent != null) && (string.IsNullOrWhiteSpace(inn)))
        {
            throw new PrinterException($"{Resources.Printer_Atol_8} {Resources.AtolPrinter_AddCheckEntryFfd105_PrincipleINNShouldBeProvidedForAgentSell}");
        }
        Driver.BeginItem();
        Driver.Name = text;
        Driver.Quantity = (double)quantity;
        Driver.Price = (double)price;
        // Summ is the line total after discount, computed in decimal before conversion to double;
        // for example, price 10, quantity 3 and discount 5 give 25.
        Driver.Summ = (double)(price * quantity - discount);
        Driver.TaxTypeNumber = GetVat105(vat);
        Driver.TaxMode = 0;
        Driver.Department = section;
        Driver.ItemType = (int)type;
        Driver.PaymentMode = (int)mode;
        //Setting agent parameters.
        if (agent != null)
        {
            //Mark item as "sold for the Agent".
            WriteAttribute(1222, ((int)agent).ToString(), string.Format(Resources.AtolPrinter_AddCheckEntryFfd105_SettingAgentSign0, agent.Value));
            //Specify the INN of the principal.
            WriteAttribute(1226, inn, string.Format(Resources.AtolPrinter_AddCheckEntryFfd105_SettingINN0, inn));
            //Define the complex tag.
            Driver.AttrNumber = 1224;
            // AttrNumber must be set before BeginComplexAttribute so that the nested writes below
            // are grouped under that tag until EndComplexAttribute.
            Driver.BeginComplexAttribute();
            //Add the required nested tags.
            WriteAttribute(1171, principlePhone, string.Format(Resources.AtolPrinter_AddCheckEntryFfd105_SettingPrinciplePhone0, principlePhone));
            WriteAttribute(1225, principleName, string.Format(Resources.AtolPrinter_AddCheckEntryFfd105_SettingPrincipleName0, principleName));
            //Submit the complex tag.
            Driver.EndComplexAttribute();
            AssertResult(Resources.AtolPrinter_AddCheckEntryFfd105_WritingPrincipleTags);
        }
        // EndItem commits the item with all fields and tags set above; the comment lines are
        // printed only after that result is checked.
        Driver.EndItem();
        AssertResult(Resources.AtolPrinter_AddCheckEntryFfd100_AddingCheckEntry);
        PrintLines(comment);
    }
    
    private dynamic GetVat105(Vat vat)
    {
        // A Vat value outside the listed cases throws instead of sending an undefined tax type.
        return vat switch
        {
            Vat.Vat0 => 3,
            Vat.Vat5 => 2,
            Vat.Vat7 => 6,
            Vat.Vat10 => 5,
            Vat.Vat20 => 1,
            Vat.Vat22 => 4,
            _ => throw new InvalidOperationException($"Unknown vat: {vat}")
        };
    }
    
    private void NewDocument(int mode)
    {
        // The mode is set and checked before the document is created, so NewDocument runs in the
        // requested mode.
        SetMode(mode); AssertResult($"{Resources.AtolPrinter_BeginCheck_SettingPrinterMode} {mode}");
        Driver.NewDocument(); AssertResult(Resources.AtolPrinter_BeginCheck_CreatingDocument);
    }
}

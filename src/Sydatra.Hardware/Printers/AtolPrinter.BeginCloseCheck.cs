/*
 * Drives one fiscal receipt through the driver in a fixed order. BeginCheckAsync switches to mode
 * 1, starts a document, opens a session if needed, opens the check and writes the customer, tax
 * system and organization tags before printing the header. The AddCheckEntry methods then add the
 * lines. CloseCheckAsync prints the footer, registers one payment per type, closes the check,
 * reads back its fiscal data and resets the mode. SetMode is the shared step that switches the
 * driver mode and reapplies the operator credentials.
 */
using Atol.Drivers10.Fptr;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace Sydatra.Hardware.Printers;

public partial class AtolPrinter : TextPrinterBase, IPrinter
{

    private void SetMode(int mode)
    {
        // Names longer than 64 characters are cut to their first 64, and a null name stays null.
        string cashierName = _cashier.Name is { Length: > 64 } ? _cashier.Name.Substring(0, 64) : _cashier.Name;

        // Everything below runs only on a mode change. Calling SetMode again with the current mode
        // neither resets the driver nor rewrites the cashier tags.
        if (Driver.Mode != mode)
        {
            Driver.ResetMode();
            Driver.Mode = mode;
            // Mode 1 authenticates with the cashier identity as both passwords. Any other mode
            // clears the passwords but keeps the operator name.
            if (mode == 1)
            {
                Driver.Password = _cashier.Identity;
                Driver.OperatorName = cashierName;
                Driver.OperatorPassword = _cashier.Identity;
            }
            else
            {
                Driver.Password = "";
                Driver.OperatorName = cashierName;
                Driver.OperatorPassword = "";
            }
            Driver.SetMode();
            
            // Тег 1021 - имя кассира, тег 1203 - ИНН кассира.
            if (!_ffd100)
            {
                if (!string.IsNullOrEmpty(cashierName))
                    WriteAttribute(1021, cashierName,
                        string.Format(Sydatra.Hardware.Properties.Resources.AtolPrinter_SetMode_WritingCashierName0, cashierName));

                if(!string.IsNullOrWhiteSpace(_cashier.Inn))
                    WriteAttribute(1203, _cashier.Inn,
                        string.Format(Sydatra.Hardware.Properties.Resources.AtolPrinter_SetMode_WritingCashierINN0, _cashier.Inn));
            }
        }
    }
    
    public override Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string header,
        string contact, string organizationName, string organizationInn, bool printCheck)
    {
        NewDocument(1);

        // A session is opened here when none is open, so a check can begin without a separate
        // shift-open call.
        if (!Driver.SessionOpened)
        {
            OpenSessionInternal();
        }

        Driver.CheckMode = printCheck ? 1 : 0;

        // This check runs after the document is created and any session is opened, but before
        // OpenCheck. A missing contact for an unprinted check therefore throws without opening a
        // check.
        if (string.IsNullOrWhiteSpace(contact) && !printCheck)
            throw new PrinterException(Sydatra.Hardware.Properties.Resources.Printer_Atol_8 + " " +
                                       Sydatra.Hardware.Properties.Resources.AtolPrinter_VoidContact);

        // The driver's check type is the enum value plus one. A CheckType of 0 becomes 1, which
        // AddCheckEntryFfd100 registers as a sale and treats any other value as a return.
        Driver.CheckType = (int)checkType + 1;
        Driver.OpenCheck();
        AssertResult(Sydatra.Hardware.Properties.Resources.AtolPrinter_BeginCheck_OpeningCheck);

        //Телефон или электронный адрес покупателя 1008
        if (!string.IsNullOrWhiteSpace(contact))
        {
            WriteAttribute(1008, contact,
                Sydatra.Hardware.Properties.Resources.AtolPrinter_CloseCheck_WritingContact);
        }

        if (taxSystemType.HasValue)
        {
            WriteAttribute(1055, GetAttr1055(taxSystemType.Value),
                string.Format(Sydatra.Hardware.Properties.Resources.AtolPrinter_BeginCheck_SettingTaxSystemForCheck,
                    taxSystemType.Value));
        }

        if (!string.IsNullOrWhiteSpace(organizationName))
        {
            WriteAttribute(1227, organizationName,
                Sydatra.Hardware.Properties.Resources.AtolPrinter_BeginCheck_WritingOrganizationName);
        }

        if (!string.IsNullOrWhiteSpace(organizationInn))
        {
            WriteAttribute(1228, organizationInn,
                Sydatra.Hardware.Properties.Resources.AtolPrinter_BeginCheck_WritingOrganizationTin);
        }

        // The header is printed only after the check is open and all its tags are written.
        PrintLines(header);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Each listed tax system maps to a distinct single-bit value, from 1, 2 and 4 up to 32. An
    /// unlisted value throws.
    /// </summary>
    private string GetAttr1055(TaxSystemType value) => value switch
    {
        TaxSystemType.General => "1",
        TaxSystemType.Simplified => "2",
        TaxSystemType.IncomeWithoutCosts => "4",
        TaxSystemType.Imputed => "8",
        TaxSystemType.Agricultural => "16",
        TaxSystemType.Patent => "32",
        _ => throw new InvalidOperationException($"Unknown tax system type: {value}")
    };

    public override Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays)
    {
        // Группируем по типу оплаты
        // В противном случае driver может ругаться на несколько раз применившийся способ оплаты смесью видов оплат.
        pays = pays
            .GroupBy(b => b.Type)
            .Select(b => new Pay(b.Sum(x => x.Amount), b.Key))
            .ToArray();

        // The footer is printed before any payment is registered and before the check is closed.
        PrintLines(footer);

        // Оплата
        foreach (Pay pay in pays.Where(x => x.Amount != decimal.Zero))
        {
            // Groups whose summed amount is zero are skipped. For example, cash 50 and cash -50
            // merge into cash 0 and send no payment.
            Driver.TypeClose = MapPaymentType(pay.Type);
            Driver.Summ = (double)pay.Amount;
            Driver.Payment();

            AssertResult(string.Format(Sydatra.Hardware.Properties.Resources.AtolPrinter_CloseCheck_PayngWithType0AndAmount1, pay.Type, pay.Amount));
        }

        // закрытие чека
        Driver.CloseCheck();
        AssertResult(Sydatra.Hardware.Properties.Resources.AtolPrinter_CloseCheck_ClosingCheck);

        // TryGetCheckData stores read errors in the returned data instead of throwing, so
        // ResetMode below still runs when reading the fiscal data fails.
        var checkData = TryGetCheckData();

        Driver.ResetMode();

        return Task.FromResult(checkData);
    }

    /// <summary>
    /// Only cash, electronic and oncoming payments have driver codes, 0, 1 and 2. Any other type
    /// throws, which stops CloseCheckAsync before CloseCheck is called.
    /// </summary>
    private int MapPaymentType(CheckPaymentType paymentType)
    {
        return paymentType switch
        {
            CheckPaymentType.Cash => 0,
            CheckPaymentType.Electronic => 1,
            CheckPaymentType.Oncoming => 2,
            _ => throw new Exception(Sydatra.Hardware.Properties.Resources.UnsupportedPayType)
        };
    }
}

/*
 * Tax rate codes passed to IPrinter.AddCheckEntryAsync and exposed through ICheckEntry.Vat,
 * numbered explicitly from 0 to 28.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Explicit values keep the numbers fixed when members move. IPrinterSettings.VatConvert is an
    /// integer-to-integer map applied to rate ids.
    /// </summary>
    public enum Vat
    {
        Vat20 = 0,   //для ОСНО
        Vat10 = 1,   //для ОСНО
        Vat18118 = 2,
        Vat10110 = 3,
        Vat0 = 4,   //для ОСНО
        /// <summary>
        /// None is 5, not 0, so an unset Vat field reads as Vat20.
        /// </summary>
        None = 5,      //без НДС
        VatA = 6,      //Ставка НДС 10/110 (рекомендованное значение)
        VatB = 7,      //Ставка НДС 18/118 (рекомендованное значение)
        VatC = 8,      //Ставка НДС 0% (рекомендованное значение)
        VatD = 9,      //Ставка НДС 18% для расчетов(рекомендованное значение)
        VatE = 10,     //Ставка НДС 10% для расчетов (рекомендованное значение)
        VatF = 11,     //Ставка НДС 18/118 от аванса/предоплаты/задатка (рекомендованное значение)
        VatG = 12,     //Ставка НДС 10/110 от аванса/предоплаты/задатка (рекомендованное значение)
        VatH = 13,     //Ставка НДС 0% от аванса/предоплаты/задатка (рекомендованное значение)
        VatI = 14,     //Без НДС от аванса/предоплаты/задатка (рекомендованное значение)
        Vat20120 = Vat18118, //Ставка НДС 20/120 (бывшая 18/118)
        Vat18 = 15,
        Vat5 = 16,
        VatFives3 = 17,
        VatSevens3 = 18,
        VatPsnPatent5 = 19,
        VatPsnPatent8 = 20,
        VatPsnPatent10 = 21,
        VatPsnPatent20 = 22,
        VatRnokpPatent5 = 23,
        VatRnokpPatent8 = 24,
        VatRnokpPatent10 = 25,
        VatRnokpPatent20 = 26,
        Vat7 = 27,
        Vat22 = 28
    }
}

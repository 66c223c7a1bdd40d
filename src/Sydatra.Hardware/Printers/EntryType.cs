/*
 * Kinds of check positions, used by IPrinter.AddCheckEntryAsync and ICheckEntry.EntryType.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Values are explicit and have gaps (1 to 4, then 10, 12 and 13). No member is 0, so a default
    /// EntryType matches no named value.
    /// </summary>
    public enum EntryType
    {
        /// <summary>
        /// Товар
        /// </summary>
        Goods = 1,
        /// <summary>
        /// Подакцизный товар
        /// </summary>
        Excise = 2,
        /// <summary>
        /// Работа
        /// </summary>
        Work = 3,
        /// <summary>
        /// Услуга
        /// </summary>
        Service = 4,
        /// <summary>
        /// Внесение/выдача денежных средств
        /// </summary>
        Payment = 10,
        /// <summary>
        /// 10	Страховые взносы
        /// </summary>
        Compound = 12,
        /// <summary>
        /// Прочий 
        /// </summary>
        Other = 13
    }
}

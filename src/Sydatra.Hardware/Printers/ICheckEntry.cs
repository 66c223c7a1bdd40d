/*
 * Describes one check position with the same fourteen values, in the same order, that
 * IPrinter.AddCheckEntryAsync takes as parameters, so an entry can be passed to it field by field.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// All members are read-only. Agent is nullable, and since AgentType has no named member with
    /// value 0, null is the way to give no agent flag at all.
    /// </summary>
    public interface ICheckEntry
    {
        /// <summary>
        /// Массив символов текста
        /// </summary>
        string Text { get; }
        /// <summary>
        /// Количество
        /// </summary>
        decimal Quantity { get; }
        /// <summary>
        /// Цена за единицу
        /// </summary>
        decimal Price { get; }
        /// <summary>
        /// Скидка
        /// </summary>
        decimal Discount { get; }
        /// <summary>
        /// Номер отдела на чек-принтере (только для прикладного уровня Атол)
        /// </summary>
        int Section { get; }
        /// <summary>
        /// Налог
        /// </summary>
        Vat Vat { get; }
        /// <summary>
        /// Признак способа расчета
        /// </summary>
        EntryType EntryType { get; }
        /// <summary>
        /// Признак предмета расчета
        /// </summary>
        PaymentMode PaymentMode { get; }
        /// <summary>
        /// ИНН поставщика
        /// </summary>
        string Inn { get; }
        /// <summary>
        /// Признак агента.
        /// </summary>
        AgentType? Agent { get; }
        /// <summary>
        /// Наименование поставщика.
        /// </summary>
        string PrincipleName { get; }
        /// <summary>
        /// Телефон поставщика.
        /// </summary>
        string PrinciplePhone { get; }
        /// <summary>
        /// Комментарий или описание чека
        /// </summary>
        string Comment { get; }
        /// <summary>
        /// Код маркировки
        /// </summary>
        string MarkingCode { get; }
    }
}

/*
 * One check position as a printer that forwards or re-renders checks keeps it, with its tax sum.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Позиция чека
    /// </summary>
    public class CheckEntry : ICheckEntry
    {
        /// <summary>
        /// Copies every argument into a get-only property with no checks. Null strings, a null
        /// Agent and any quantity, price, discount or tax are stored exactly as given, and Tax is
        /// taken from the caller rather than worked out from Vat or Price.
        /// </summary>
        public CheckEntry(string text, decimal quantity, decimal price, decimal discount, int section, Vat vat, decimal tax,
            EntryType entryType, PaymentMode paymentMode, string inn, AgentType? agent, string principleName,
            string principlePhone, string comment, string markingCode)
        {
            Text = text;
            Quantity = quantity;
            Price = price;
            Discount = discount;
            Section = section;
            Vat = vat;
            Tax = tax;
            EntryType = entryType;
            PaymentMode = paymentMode;
            Inn = inn;
            Agent = agent;
            PrincipleName = principleName;
            PrinciplePhone = principlePhone;
            Comment = comment;
            MarkingCode = markingCode;
        }

        /// <summary>
        /// No property has a setter, so an entry cannot change after it is built; anyone reading
        /// Text, Comment, Inn or MarkingCode must allow for null.
        /// </summary>
        public string Text { get; }
        public decimal Quantity { get; }
        public decimal Price { get; }
        public decimal Discount { get; }
        public int Section { get; }
        public Vat Vat { get; }
        /// <summary>
        /// Сумма налога
        /// </summary>
        public decimal Tax { get; }
        public EntryType EntryType { get; }
        public PaymentMode PaymentMode { get; }
        public string Inn { get; }
        public AgentType? Agent { get; }
        public string PrincipleName { get; }
        public string PrinciplePhone { get; }
        public string Comment { get; }
        public string MarkingCode { get; }
    }
}

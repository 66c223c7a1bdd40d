namespace Sydatra.Hardware.BillValidator
{
    /// <summary>
    /// Купюра перед укладкой в кассету
    /// </summary>
    public class BillStached
    {
        public BillStached(int value, bool cancel, bool hold)
        {
            Value = value;
            Cancel = cancel;
            Hold = hold;
        }

        /// <summary>
        /// Номинал купюры
        /// </summary>
        public int Value { get; }

        /// <summary>
        /// Вернуть купюру вместо укладки в кассету
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Купюра удерживается до решения подписчика
        /// </summary>
        public bool Hold { get; }
    }
}

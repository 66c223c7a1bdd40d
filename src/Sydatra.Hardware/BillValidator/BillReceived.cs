namespace Sydatra.Hardware.BillValidator
{
    /// <summary>
    /// Принятая купюра
    /// </summary>
    public class BillReceived
    {
        public BillReceived(int value)
        {
            Value = value;
        }

        /// <summary>
        /// Номинал купюры
        /// </summary>
        public int Value { get; }
    }
}

namespace Sydatra.Hardware.BillValidator
{
    /// <summary>
    /// Состояние купюроприёмника
    /// </summary>
    public class BillValidatorStatus
    {
        public BillValidatorStatus(string status)
        {
            Status = status;
        }

        /// <summary>
        /// Описание состояния
        /// </summary>
        public string Status { get; }
    }
}

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Определяет тип документа который будет печататься
    /// </summary>
    public enum CheckType
    {
        /// <summary>
        /// Документ о продаже
        /// </summary>
        Sell,
        /// <summary>
        /// Документ о возврате
        /// </summary>
        Return
    }
}

/*
 * State of the current document as the Port driver reports it in FiscalTransactionsStatus: the
 * status byte is an ASCII digit.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Состояние документа в принтере Port
    /// </summary>
    public enum FiscalTransactionStatus
    {
        /// <summary>
        /// Документ не открыт ('0')
        /// </summary>
        None = 48,
        /// <summary>
        /// Открыт фискальный чек ('1')
        /// </summary>
        Opened = 49,
        /// <summary>
        /// Служебный документ закрыт ('3')
        /// </summary>
        ServiceTransactionClosed = 51
    }
}

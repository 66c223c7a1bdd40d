/*
 * Fiscal data of a closed check, as the printer reports it after CloseCheckAsync.
 */
using System;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Данные закрытого чека
    /// </summary>
    public class CheckData
    {
        /// <summary>
        /// Регистрационный номер ККТ
        /// </summary>
        public string RegPrinterNumber { get; set; }
        /// <summary>
        /// Заводской номер ККТ
        /// </summary>
        public string PrinterNumber { get; set; }
        /// <summary>
        /// ИНН
        /// </summary>
        public string Inn { get; set; }
        /// <summary>
        /// Номер фискального накопителя
        /// </summary>
        public string Fn { get; set; }
        /// <summary>
        /// Фискальный признак документа
        /// </summary>
        public string Fp { get; set; }
        /// <summary>
        /// Номер чека
        /// </summary>
        public int CheckNumber { get; set; }
        /// <summary>
        /// Номер смены
        /// </summary>
        public int ShiftNumber { get; set; }
        /// <summary>
        /// Номер фискального документа
        /// </summary>
        public int Fd { get; set; }
        /// <summary>
        /// Дата и время чека
        /// </summary>
        public DateTime DateAndTime { get; set; }
        /// <summary>
        /// Ошибка чтения данных чека, если она была
        /// </summary>
        public Exception Exception { get; set; }
    }
}

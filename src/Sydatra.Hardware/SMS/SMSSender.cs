namespace Sydatra.Hardware.SMS
{
    /// <summary>
    /// Перечисление поддрерживаемых sms-провайдеров
    /// </summary>
    public enum SMSSender
    {
        /// <summary>
        /// Отдает фэйковые sms-ки в виде принт скрина
        /// </summary>
        Virtual,
        /// <summary>
        /// Сервер sms-центра
        /// </summary>
        SMSCenter,
        /// <summary>
        /// Сервис sms.ru
        /// </summary>
        EasySms
    }
}

/*
 * Settings for a text-message sender: Login, Password, Sender name, ConnectId, and the SMSSender
 * kind to use. All are read-only, and only Type is not a string.
 */
using System;

namespace Sydatra.Hardware.SMS
{
    public interface ISMSSenderSettings : ISettings
    {
        /// <summary>
        /// Логин
        /// </summary>
        string Login { get; }
        /// <summary>
        /// Пароль
        /// </summary>
        string Password { get; }
        /// <summary>
        /// Имя отправителя
        /// </summary>
        string Sender { get; }
        /// <summary>
        /// Id подключения
        /// </summary>
        string ConnectId { get; }
        /// <summary>
        /// Тип sms-рассыльщика  
        /// </summary>
        SMSSender Type { get; }
    }
}

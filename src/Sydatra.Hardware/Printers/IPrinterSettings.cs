/*
 * Configuration for one printer driver: which DriverType to use, how to reach the device
 * (connection type, port, speed, IP address), check layout (WidhtCheck, StringLength, CodePage)
 * and a tax rate map. RemotePrinterSettings and CheckPrinterSettings are IPrinterSettings
 * themselves, so one configuration can nest further printer configurations, such as a remote
 * printer paired with a separate check printer. CodePage and StringLength are nullable, so an
 * unset value can be told apart from zero.
 */
using System.Collections.Generic;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Параметры драйвера принтера
    /// </summary>
    public interface IPrinterSettings : ISettings
    {
        /// <summary>
        /// Name of this printer entry; Secret, not Name, is the member described as unique across
        /// several remote printers.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Драйвер
        /// </summary>
        DriverType Driver { get; }
        /// <summary>
        /// Тип подключения принтера
        /// </summary>
        ConnectionType Connection { get; }
        /// <summary>
        /// Порт cообщать в формате имени порта с префиксом
        /// </summary>
        string Port { get; }
        /// <summary>
        /// Скорость порта
        /// </summary>
        int BaudRate { get; }

        /// <summary>
        /// Модель ккт
        /// </summary>
        int Model { get; }
        /// <summary>
        /// Вероятность возникновения ошибки (от 0-1, в процентах)
        /// </summary>
        int ErrorChance { get; }
        /// <summary>
        /// Словарь для изменения ид-ов ставок щстанавливает соответствие между ид-707 и ид-код ставки принтера
        /// </summary>
        IDictionary<int, int> VatConvert { get; }
        /// <summary>
        /// IP-адрес для подключения к принтеру. Нужно только для подключения к кучке принетеров на порту 11375
        /// </summary>
        string IpAddress { get; }
        /// <summary>
        /// Настойки удалённого принтера
        /// </summary>
        IPrinterSettings RemotePrinterSettings { get; }
        /// <summary>
        /// Чековый принтер для печати слейвов
        /// </summary>
        IPrinterSettings CheckPrinterSettings { get; }
        /// <summary>
        /// Максимальная длина строки чека
        /// </summary>
        int WidhtCheck { get; }
        /// <summary>
        /// Уникально имя для того чтобы можно было одновременно использовать несколько удаленных принтеров
        /// </summary>
        string Secret { get; }
        /// <summary>
        /// Печат Слипов
        /// </summary>
        bool AllowPrintSlips { get; }
        /// <summary>
        /// Кодовая страница принтера.
        /// </summary>
        int? CodePage { get; }
        /// <summary>
        /// Длина строки.
        /// </summary>
        int? StringLength { get; }
    }
}

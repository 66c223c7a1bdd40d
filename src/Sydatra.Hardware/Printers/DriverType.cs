/*
 * Names the printer drivers that IPrinterSettings.Driver can select. These cover physical fiscal
 * and ticket printers, emulators, file output, proxy and host forwarding, and an adaptive choice.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// No member has an explicit value, so numbers follow declaration order: Atol is 0 and is what
    /// an unset Driver reads as, Port is 3, PortV3 is 12 and AtolOnline is 16. Inserting a member
    /// anywhere but the end shifts every later number and changes what a stored integer setting
    /// selects.
    /// </summary>
    public enum DriverType
    {
        /// <summary>
        /// Устройство Атол (draft-версия, без возможности печати чеков)
        /// </summary>
        Atol,
        /// <summary>
        /// Виртуальное устройство (пишет текст в файл)
        /// </summary>
        Virtual,
        /// <summary>
        /// Устройство Zebra
        /// </summary>
        Zebra,
        /// <summary>
        /// Внешняя утилита (консоль)
        /// </summary>
        Port,
        /// <summary>
        /// Эмулятор фискальника
        /// </summary>
        AtolVirtualCheck,
        /// <summary>
        /// Прокси-сервер
        /// </summary>
        Proxy,
        /// <summary>
        /// Драйвер передачи документов на принтер, подключенный к локальной машине. 
        /// </summary>
        Host,
        /// <summary>
        /// Теймпринтер Штрих 250
        /// </summary>
        Shtrih,
        /// <summary>
        /// Фискальный принтер АКСИ 
        /// </summary>
        Aqsi,
        /// <summary>
        /// Печать на принтер чеков через com-порт
        /// </summary>
        RS232Ticket,
        /// <summary>
        /// Драйвер для смарт-терминала Svelta (Стиллис Телеком)
        /// </summary>
        Svelta,
        /// <summary>
        /// Драйвер для встроенного принтера смарт-терминала Urovo
        /// </summary>
        Urovo,
        /// <summary>
        /// Устройство Атол (v3)
        /// </summary>
        PortV3,
        /// <summary>
        /// Принтеры Эвотора
        /// </summary>
        Evotor,
        /// <summary>
        /// Принтеры Tremol
        /// </summary>
        Tremol,
        /// <summary>
        /// Драйвер, который подстраивается под нижележащий драйвер: 
        /// если принтер поддерживает печать документов - PortV3, 
        /// если не поддерживает - PrinterSystemDriver.
        /// </summary>
        System,
        /// <summary>
        /// Драйвер устройства Атол (АТОЛ Онлайн)
        /// </summary>
        AtolOnline
    }
}

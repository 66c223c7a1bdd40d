namespace Sydatra.Hardware.Display
{
    /// <summary>
    /// Интерфейс настроек дисплея
    /// </summary>
    public interface IDisplaySettings : ISettings
    {
        /// <summary>
        /// Номер порта
        /// </summary>
        int PortNumber { get; }
        /// <summary>
        /// Скорость в бодах
        /// </summary>
        int BaudRate { get; }
        /// <summary>
        /// Символьный набор, указывается число болше 3, если указано 255 или меньше 3 то будет использован дефолтный символьный набор из ресурсов библиотеки.
        /// </summary>
        int CharacterSet { get; }
    }
}

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Перечисление задающее интерфейс принтера
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Com порт
        /// </summary>
        Rs232,
        /// <summary>
        /// Ethernet, TCP
        /// </summary>
        TCP,
        /// <summary>
        /// Ethernet, UDP
        /// </summary>
        UDP,
        /// <summary>
        /// USB
        /// </summary>
        USB,
        /// <summary>
        /// Bluetooth
        /// </summary>
        Bluetooth,
        /// <summary>
        /// Ethernet, прямое подключение к ККТ (драйвер АТОЛ 8, порт 99)
        /// </summary>
        Direct
    }
}

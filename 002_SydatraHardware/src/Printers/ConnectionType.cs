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
        USB
    }
}

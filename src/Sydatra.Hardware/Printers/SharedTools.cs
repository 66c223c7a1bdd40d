/*
 * Port name helpers as the printer drivers call them (SharedTools.GetPortName(port),
 * port.GetPortNumber()); they hand on to the serial transports' PortNameExtensions.
 */
using Sydatra.Hardware.SerialPort;

namespace Sydatra.Hardware
{
    public static class SharedTools
    {
        /// <summary>
        /// Имя порта для открытия
        /// </summary>
        public static string GetPortName(this string port) => PortNameExtensions.GetPortName(port);

        /// <summary>
        /// Номер порта: "COM3" даёт 3
        /// </summary>
        public static int GetPortNumber(this string port) => PortNameExtensions.GetPortNumber(port);
    }
}

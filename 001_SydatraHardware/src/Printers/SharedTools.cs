/*
 * Port name helpers shared by the device drivers: a configured port such as "COM3" gives the name
 * to open and the number that vendor APIs take.
 */
using System.Linq;

namespace Sydatra.Hardware
{
    public static class SharedTools
    {
        /// <summary>
        /// Имя порта для открытия
        /// </summary>
        public static string GetPortName(this string port)
        {
            return port?.Trim();
        }

        /// <summary>
        /// Номер порта: "COM3" даёт 3
        /// </summary>
        public static int GetPortNumber(this string port)
        {
            var digits = new string(port.Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : int.Parse(digits);
        }
    }
}

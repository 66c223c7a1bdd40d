/*
 * Maps each CrcAlgorithm to a fixed parameter set. The two CRC-16 entries match in every argument
 * except the name, the fourth and the last.
 */
using System.Collections.Generic;

namespace Sydatra.Hardware.CRC
{
    /// <summary>
    /// Параметры стандартных алгоритмов CRC
    /// </summary>
    public static class CrcStdParams
    {
        public static readonly Dictionary<CrcAlgorithm, Parameters> StandartParameters = new Dictionary<CrcAlgorithm, Parameters>
        {
            { CrcAlgorithm.Crc16Kermit, new Parameters("CRC-16/KERMIT", 16, 0x1021, 0x0000, true, true, 0x0000, 0x2189) },
            { CrcAlgorithm.Crc16Mcrf4Xx, new Parameters("CRC-16/MCRF4XX", 16, 0x1021, 0xFFFF, true, true, 0x0000, 0x6F91) },
        };
    }
}

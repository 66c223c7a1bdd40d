/*
 * Computes a CRC of up to 64 bits from a parameter set, one bit at a time with the most
 * significant bit first. Reflected variants reverse each input byte and then the final register.
 */
namespace Sydatra.Hardware.CRC
{
    /// <summary>
    /// Вычисление CRC по параметрам алгоритма (побитно)
    /// </summary>
    public sealed class Crc
    {
        private readonly ulong _mask;
        private readonly ulong _topBit;

        public Crc(Parameters parameters)
        {
            Parameters = parameters;
            _topBit = 1UL << (parameters.HashSize - 1);
            // HashSize 16 gives _topBit 0x8000 and _mask 0xFFFF. At 64, combining 1<<63 with the
            // bits below it fills every bit without shifting past the type's width.
            _mask = _topBit | (_topBit - 1);
        }

        public Parameters Parameters { get; }

        /// <summary>
        /// Считает CRC блока данных, начиная с регистра <paramref name="init"/>
        /// </summary>
        public ulong ComputeCrc(ulong init, byte[] data, int offset, int length)
        {
            var crc = init & _mask;
            for (var i = offset; i < offset + length; i++)
            {
                var b = Parameters.RefIn ? Reflect(data[i], 8) : data[i];
                for (var bit = 7; bit >= 0; bit--)
                {
                    // The feedback bit is the register's top bit XOR the next data bit. When it is
                    // set, the polynomial is XORed in after the shift.
                    var feedback = ((crc & _topBit) != 0) ^ (((b >> bit) & 1) != 0);
                    crc = (crc << 1) & _mask;
                    if (feedback)
                        crc ^= Parameters.Poly;
                }
            }

            if (Parameters.RefOut)
                crc = Reflect(crc, Parameters.HashSize);
            return (crc ^ Parameters.XorOut) & _mask;
        }

        private static ulong Reflect(ulong value, int width)
        {
            ulong result = 0;
            for (var i = 0; i < width; i++, value >>= 1)
                result = (result << 1) | (value & 1);
            return result;
        }
    }
}

/*
 * Extension methods that render a byte array or byte list as uppercase hex, two digits per byte,
 * optionally limited to a slice.
 */
using System.Collections.Generic;
using System.Text;

namespace Sydatra.Hardware.CardReader
{
    public static class Tools
    {
        public static string AsHexString(this byte[] data, int? offset = null, int? length = null)
        {
            StringBuilder hex = new StringBuilder(data.Length * 2);
            // Starts at offset and stops at the end of data or after length bytes, whichever comes
            // first. Example: {0x0A,0xFF,0x01} with offset 1 gives "FF01", and an offset past the
            // end gives "".
            for (int i = offset ?? 0; i < data.Length && i < (offset ?? 0) + (length ?? data.Length); i++)
            {
                hex.Append(data[i].ToString("X2"));
            }

            return hex.ToString();
        }

        public static string AsHexString(this IList<byte> data, int? offset = null, int? length = null)
        {
            StringBuilder hex = new StringBuilder(data.Count * 2);
            for (int i = offset ?? 0; i < data.Count && i < (offset ?? 0) + (length ?? data.Count); i++)
            {
                hex.Append(data[i].ToString("X2"));
            }

            return hex.ToString();
        }
    }
}

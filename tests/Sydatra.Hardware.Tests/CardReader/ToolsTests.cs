/*
 * Checks AsHexString on arrays and lists: with offset 2 and length 3 it takes bytes AB, CD and EF
 * and joins them as ABCDEF, and with no arguments it converts the whole array.
 */
using Sydatra.Hardware.CardReader;
using Xunit;

namespace Sydatra.Hardware.Tests.CardReader
{
    public class ToolsTests
    {
        [Fact]
        public void AsHexStringTakesLengthBytesFromOffset()
        {
            var data = new byte[] { 0x01, 0x02, 0xAB, 0xCD, 0xEF, 0x06 };
            Assert.Equal("ABCDEF", data.AsHexString(2, 3));
            Assert.Equal("ABCDEF", new List<byte>(data).AsHexString(2, 3));
            Assert.Equal("0102ABCDEF06", data.AsHexString());
        }
    }
}

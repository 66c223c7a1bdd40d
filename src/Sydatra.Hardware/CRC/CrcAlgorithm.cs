/*
 * Names the checksum algorithms a caller can select, with Undefined standing for no choice.
 */
namespace Sydatra.Hardware.CRC
{
    /// <summary>
    /// No member has an explicit value, so numbers follow declaration order. Inserting or
    /// reordering entries changes the number of every later member and of any value stored as an
    /// integer.
    /// </summary>
    public enum CrcAlgorithm
    {
        /// <summary>
        /// Undefined is 0, so a field left at its default means no algorithm was chosen.
        /// </summary>
        Undefined,
        Crc8,
        Crc8Cdma2000,
        Crc8Darc,
        Crc8DvbS2,
        Crc8Ebu,
        Crc8ICode,
        Crc8Itu,
        Crc8Maxim,
        Crc8Rohc,
        Crc8Wcdma,
        Crc16CcittFalse,
        Crc16Arc,
        Crc16AugCcitt,
        Crc16Buypass,
        Crc16Cdma2000,
        Crc16Dds110,
        Crc16DectR,
        Crc16DectX,
        Crc16Dnp,
        Crc16En13757,
        Crc16Genibus,
        Crc16Maxim,
        Crc16Mcrf4Xx,
        Crc16Riello,
        Crc16T10Dif,
        Crc16Teledisk,
        Crc16Tms37157,
        Crc16Usb,
        CrcA,
        Crc16Kermit,
        Crc16Modbus,
        Crc16X25,
        Crc16Xmodem,
        Crc32,
        Crc32Bzip2,
        Crc32C,
        Crc32D,
        Crc32Jamcrc,
        Crc32Mpeg2,
        Crc32Posix,
        Crc32Q,
        Crc32Xfer,
        Crc40Gsm,
        Crc64,
        Crc64We,
        Crc64Xz,
        Crc24,
        Crc24FlexrayA,
        Crc24FlexrayB,
        Crc31Philips,
        Crc10,
        Crc10Cdma2000,
        Crc11,
        Crc123Gpp,
        Crc12Cdma2000,
        Crc12Dect,
        Crc13Bbc,
        Crc14Darc,
        Crc15,
        Crc15Mpt1327
    }
}

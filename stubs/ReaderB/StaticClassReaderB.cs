/*
 * Stand-in for the CF-RU5102 UHF reader's vendor SDK (ReaderB.StaticClassReaderB) and the reader
 * behind it: the calls CFRU5102Reader makes. Tags put into Field are what an inventory finds: their
 * EPC, or their TID words when a TID inventory is asked for. While Answers is false the reader does
 * not answer on its port, and an inventory reports a communication error (0x30).
 */
using System.Collections.Generic;
using System.Linq;

namespace ReaderB
{
    public static class StaticClassReaderB
    {
        public sealed class Tag
        {
            public Tag(byte[] epc, byte[] tid)
            {
                Epc = epc;
                Tid = tid;
            }

            public byte[] Epc { get; }
            public byte[] Tid { get; }
        }

        /// <summary>The tags in the reader's field.</summary>
        public static readonly List<Tag> Field = new List<Tag>();

        /// <summary>Whether the reader answers on its port.</summary>
        public static bool Answers { get; set; } = true;

        private static readonly HashSet<int> OpenPorts = new HashSet<int>();

        public static int OpenComPort(int port, ref byte comAdr, byte baud, ref int portHandle)
        {
            lock (OpenPorts)
            {
                if (baud > 6 || !OpenPorts.Add(port))
                    return 0x35;
            }

            portHandle = port;
            return 0;
        }

        public static int CloseSpecComPort(int portHandle)
        {
            lock (OpenPorts)
                return OpenPorts.Remove(portHandle) ? 0 : 0x30;
        }

        public static int Inventory_G2(ref byte comAdr, byte adrTid, byte lenTid, byte tidFlag, byte[] epcList, ref int totalLen, ref int cardNum, int portHandle)
        {
            totalLen = 0;
            cardNum = 0;
            lock (OpenPorts)
            {
                if (!OpenPorts.Contains(portHandle) || !Answers)
                    return 0x30;
            }

            Tag[] tags;
            lock (Field)
                tags = Field.ToArray();
            foreach (var tag in tags)
            {
                var id = tidFlag == 1 ? tag.Tid.Skip(adrTid * 2).Take(lenTid * 2).ToArray() : tag.Epc;
                epcList[totalLen++] = (byte)id.Length;
                id.CopyTo(epcList, totalLen);
                totalLen += id.Length;
                cardNum++;
            }

            return cardNum > 0 ? 0x01 : 0xFB;
        }
    }
}

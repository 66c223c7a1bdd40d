/*
 * Part of the stand-in for the ATOL driver-10 wrapper: the cash register (KKT) itself, as the driver
 * finds it at an address (a COM file or IP[:port]). Connect(address) puts a fresh one there. It keeps
 * the shift, the document counters, the cash, the fiscal documents made and the paper printed, and
 * its sensors (paper, cover, cutter ...) for a test to set.
 */
using System.Collections.Concurrent;

namespace Atol.Drivers10.Fptr
{
    public class Kkt
    {
        private static readonly ConcurrentDictionary<string, Kkt> Devices = new ConcurrentDictionary<string, Kkt>();

        /// <summary>Puts a new register at the address (a COM file or IP[:port]).</summary>
        public static Kkt Connect(string address) => Devices[address] = new Kkt();

        internal static Kkt? At(string address) => Devices.TryGetValue(address, out var kkt) ? kkt : null;

        public const string CutMark = "-- отрезка --";

        public string SerialNumber { get; set; } = "00106700000001";
        public string FnNumber { get; set; } = "9999078900001234";
        public string Inn { get; set; } = "7700000001";
        public string RegistrationNumber { get; set; } = "0000000001012345";
        public uint FfdVersion { get; set; } = 105;
        public bool Connected { get; set; } = true;
        public bool PaperPresent { get; set; } = true;
        public bool CoverOpened { get; set; }
        public bool PrinterError { get; set; }
        public bool CutterError { get; set; }
        public bool Overheat { get; set; }
        public Dictionary<int, uint> Settings { get; } = new Dictionary<int, uint>();

        public bool ShiftOpened { get; set; }
        public DateTime ShiftOpenedAt { get; set; }
        public int ShiftNumber { get; set; }
        public int ReceiptNumber { get; set; }
        public int DocumentNumber { get; set; }
        public decimal Cash { get; set; }
        public string? Cashier { get; set; }
        public bool ShiftExpired => ShiftOpened && DateTime.Now - ShiftOpenedAt > TimeSpan.FromHours(24);

        /// <summary>Fiscal documents in the order made.</summary>
        public List<KktDocument> Documents { get; } = new List<KktDocument>();

        /// <summary>Lines on the receipt tape; a cut is <see cref="CutMark"/>.</summary>
        public List<string> Paper { get; } = new List<string>();

        /// <summary>Marking codes read (and validated) by the register.</summary>
        public List<string> MarksValidated { get; } = new List<string>();

        /// <summary>The receipt or non-fiscal document open now.</summary>
        public KktDocument? Open { get; set; }

        public KktDocument Register(string kind, KktDocument? doc = null)
        {
            doc ??= new KktDocument();
            doc.Kind = kind;
            doc.Number = ++DocumentNumber;
            doc.DateTime = DateTime.Now;
            doc.Cashier = Cashier;
            var data = $"{FnNumber}|{doc.Number}|{doc.DateTime:yyyyMMddHHmm}|{doc.Total}";
            using (var sha = System.Security.Cryptography.SHA1.Create())
                doc.FiscalSign = (BitConverter.ToUInt32(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(data)), 0) % 10000000000L).ToString("D10");
            Documents.Add(doc);
            return doc;
        }
    }

    public class KktDocument
    {
        public string Kind { get; set; } = "";
        public int Number { get; set; }
        public DateTime DateTime { get; set; }
        public string FiscalSign { get; set; } = "";
        public string? Cashier { get; set; }
        /// <summary>LIBFPTR_RT_SELL or LIBFPTR_RT_SELL_RETURN for receipts.</summary>
        public int ReceiptType { get; set; }
        public bool Electronically { get; set; }
        public bool Fiscal { get; set; }
        public Dictionary<int, object> Tags { get; } = new Dictionary<int, object>();
        public List<KktItem> Items { get; } = new List<KktItem>();
        public List<(int Type, decimal Sum)> Payments { get; } = new List<(int, decimal)>();
        public List<string> Text { get; } = new List<string>();
        public decimal Total => Items.Sum(i => i.Sum);
        public decimal Sum { get; set; }
    }

    public class KktItem
    {
        public string Name { get; set; } = "";
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal Sum { get; set; }
        public int TaxType { get; set; }
        public int Department { get; set; }
        public string? Mark { get; set; }
        public Dictionary<int, object> Tags { get; } = new Dictionary<int, object>();
    }
}

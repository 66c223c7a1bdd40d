/*
 * Stand-in for the Kazakh "Port" fiscal printer drivers, COM ProgIDs AddIn.NewtonPortFPGKZ
 * (version 1) and AddIn.DrvFR_KZ (version 3), which Mono cannot activate. A test puts it into a
 * PortV1/PortV3 wrapper's `_driver` field by reflection. It plays the printer: connection, the
 * state of the current document (an ASCII digit: '0' none, '1' fiscal receipt open, '2' service
 * document open, '3' service document closed; version 3 reports the last one as '5'), sales,
 * payments, receipt and slip numbers, cash in the drawer, X/Z reports and the paper it prints.
 * Each call sets ResultCode (0 or an error) and fills the out arguments of that version's signature.
 */
using System.Dynamic;
using System.Globalization;

namespace Sydatra.Hardware.Stubs
{
    /// <summary>
    /// TryInvokeMember answers error 1 to any call except Connect and Init until Connect has run;
    /// otherwise it resets ResultCode to 0 and passes the call to the base class. The handlers
    /// given to On change the state held in this object and return 0 or Error's code. Out writes
    /// their results into the caller's argument array, converting each value to the type already in
    /// that slot. Unlike a real printer, receipts, counters and cash start at zero in each new
    /// instance. Paper only collects text lines, and GetDateTime reads the local clock.
    /// </summary>
    public class PortDriver : RecordingComDriver
    {
        public const byte None = (byte)'0', Fiscal = (byte)'1', Service = (byte)'2', ServiceClosed = (byte)'3';

        public class Receipt
        {
            public byte Type;
            public readonly List<(string Name, byte Tax, decimal Amount)> Sales = new();
            public readonly Dictionary<char, decimal> Payments = new();
            public decimal Total => Sales.Sum(s => s.Amount);
            public decimal Paid => Payments.Values.Sum();
        }

        private readonly int _version;
        public bool Connected { get; private set; }
        public int PortNumber { get; private set; }
        public byte Status { get; private set; } = None;
        public Receipt? Open { get; private set; }
        public List<Receipt> Receipts { get; } = new();
        public int SlipNumber { get; private set; }
        public int FiscalSlipNumber { get; private set; }
        public decimal Cash { get; private set; }
        public int ZReports { get; private set; }
        public List<string> Paper { get; } = new();

        public string Serial = "PT0000123";
        public string RegNumber = "600300012345";
        public string Inn = "123456789012";

        public PortDriver(int version)
        {
            _version = version;
            On("Init", (d, a) => 0);
            On("Connect", (d, a) => { Connected = true; PortNumber = (int)a[0]!; return 0; });
            On("Disconnect", (d, a) => { Connected = false; return 0; });
            On("FiscalTransactionsStatus", (d, a) => a.Length == 4 ? Out(a, 0, Status, Open?.Sales.Count ?? 0, Open?.Total ?? 0, Open?.Paid ?? 0) : TransactionStatus(a));
            On("FiscalTransactionsStatusV2", (d, a) => TransactionStatus(a));
            On("OpenFiscalInv", (d, a) =>
            {
                if (Status == Fiscal || Status == Service) return Error(6, "Документ уже открыт");
                Open = new Receipt { Type = (byte)a[3]! };
                Status = Fiscal;
                SlipNumber++;
                FiscalSlipNumber++;
                return Out(a, 4, SlipNumber, FiscalSlipNumber, SlipNumber);
            });
            On("RegisterSale", (d, a) =>
            {
                if (Open == null) return Error(7, "Фискальный чек не открыт");
                var tax = (byte)a[1]!;
                if (tax < '1' || tax > '3') return Error(8, "Налоговая группа не запрограммирована");
                var (discountType, discount) = _version == 1 ? ((byte)a[5]!, (double)a[6]!) : ((byte)a[4]!, (double)a[5]!);
                var amount = Math.Round((decimal)(double)a[2]! * (decimal)(double)a[3]!, 2) - (discountType == '4' ? (decimal)discount : 0);
                Open.Sales.Add(((string)a[0]!, tax, amount));
                Paper.Add($"{a[0]} {amount:0.00}");
                return Out(a, a.Length - (_version == 1 ? 1 : 2), Open.Sales.Count, Open.Sales.Count);
            });
            On("Total", (d, a) =>
            {
                if (Open == null) return Error(7, "Фискальный чек не открыт");
                var mode = (char)(byte)a[0]!;
                Open.Payments[mode] = (Open.Payments.TryGetValue(mode, out var p) ? p : 0) + (decimal)(double)a[1]!;
                return Out(a, 2, Status, (double)Math.Max(0, Open.Total - Open.Paid), SlipNumber);
            });
            On("CloseFiscalInv", (d, a) =>
            {
                if (Open == null) return Error(7, "Фискальный чек не открыт");
                if (Open.Paid < Open.Total) return Error(9, "Чек не оплачен");
                Receipts.Add(Open);
                if (Open.Payments.TryGetValue('0', out var cash)) Cash += Open.Type == '1' ? -cash : cash;
                Paper.Add($"ИТОГО {Open.Total:0.00}");
                Open = null;
                Status = None;
                return _version == 1 ? Out(a, 0, SlipNumber) : Out(a, 0, SlipNumber, "", FiscalSlipNumber, 0, 0);
            });
            On("CancelFiscalInv", (d, a) =>
            {
                if (Open == null) return Error(7, "Фискальный чек не открыт");
                Open = null;
                Status = None;
                return 0;
            });
            On("OpenServiceInv", (d, a) =>
            {
                if (Status == Fiscal || Status == Service) return Error(6, "Документ уже открыт");
                Status = Service;
                SlipNumber++;
                return Out(a, 0, SlipNumber);
            });
            On("CloseServiceInv", (d, a) => CloseService());
            On("CutPaper", (d, a) => { Paper.Add("-- отрезка --"); return Status == Service ? CloseService() : 0; });
            On("PrintFreeTextInFiscalInvV2", (d, a) => FreeText(a, Fiscal));
            On("PrintFreeTextInFiscalInv", (d, a) => FreeText(a, Fiscal));
            On("PrintFreeTextInServiceInvV2", (d, a) => FreeText(a, Service));
            On("PrintFreeTextInServiceInv", (d, a) =>
            {
                // версия 3 открывает служебный документ сама
                if (Status != Service && Status != Fiscal) Status = Service;
                return FreeText(a, Service);
            });
            On("ParishOrConsumption", (d, a) =>
            {
                if (Status == Fiscal || Status == Service) return Error(6, "Документ уже открыт");
                var sum = (decimal)(double)a[1]!;
                if ((byte)a[0]! == '1' && sum > Cash) return Error(10, "Недостаточно наличности");
                Cash += (byte)a[0]! == '1' ? -sum : sum;
                Paper.Add(((byte)a[0]! == '1' ? "ВЫДАЧА " : "ВНЕСЕНИЕ ") + sum.ToString("0.00", CultureInfo.InvariantCulture));
                return Out(a, 2, ++SlipNumber, (double)sum, (double)Cash);
            });
            On("PrintReport", (d, a) =>
            {
                if (Status == Fiscal) return Error(6, "Документ открыт");
                var sales = (double)Receipts.Where(r => r.Type == '0').Sum(r => r.Total);
                var returns = (double)Receipts.Where(r => r.Type == '1').Sum(r => r.Total);
                Paper.Add($"{(char)(byte)a[0]!}-ОТЧЕТ {sales.ToString(CultureInfo.InvariantCulture)}/{returns.ToString(CultureInfo.InvariantCulture)}");
                if ((byte)a[0]! == 'Z')
                {
                    ZReports++;
                    Receipts.Clear();
                }
                return Out(a, 1, 0, sales, returns, (double)Cash);
            });
            On("ReadDeviceInfo1", (d, a) => _version == 1 ? Out(a, 0, Serial, "0", "", RegNumber, Inn) : Out(a, 0, Serial, RegNumber, Inn, "", "", "", ""));
            On("GetDateTime", (d, a) => Out(a, 0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
            On("PrintBarCodeV2", (d, a) => { Paper.Add($"QR {a[1]}"); return 0; });
            On("PrintBarCode", (d, a) => { Paper.Add($"QR {a[1]}"); return 0; });
            On("FeedPaper", (d, a) => 0);
        }

        private int TransactionStatus(object?[] a)
        {
            var status = _version == 3 && Status == ServiceClosed ? (byte)'5' : Status;
            return Out(a, 0, status, Open?.Sales.Count ?? 0, (double)(Open?.Total ?? 0), (double)(Open?.Paid ?? 0), SlipNumber, FiscalSlipNumber);
        }

        private int FreeText(object?[] a, byte document)
        {
            if (Status != document) return Error(7, "Документ не открыт");
            Paper.Add((string)a[0]!);
            return 0;
        }

        private int CloseService()
        {
            if (Status != Service) return Error(7, "Служебный документ не открыт");
            Status = ServiceClosed;
            return 0;
        }

        /// <summary>Fills the out arguments from index <paramref name="first"/> on, each in the type the caller passed.</summary>
        private static int Out(object?[] args, int first, params object?[] values)
        {
            for (var i = 0; i < values.Length && first + i < args.Length; i++)
            {
                var current = args[first + i];
                args[first + i] = current == null || values[i] == null ? values[i] : Convert.ChangeType(values[i], current.GetType(), CultureInfo.InvariantCulture);
            }
            return 0;
        }

        private int Error(int code, string text)
        {
            Properties["ResultCode"] = code;
            Properties["ResultCodeDescription"] = text;
            return code;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object?[] args, out object? result)
        {
            if (!Connected && binder.Name != "Connect" && binder.Name != "Init")
            {
                result = Error(1, "Нет связи с принтером");
                return true;
            }
            Properties["ResultCode"] = 0;
            Properties["ResultCodeDescription"] = "Ошибок нет";
            return base.TryInvokeMember(binder, args, out result);
        }
    }
}

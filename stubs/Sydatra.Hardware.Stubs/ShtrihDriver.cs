/*
 * Stand-in for the Shtrih-M fiscal register driver (COM ProgID AddIn.DrvFR), which Mono cannot
 * activate. A test puts it into ShtrihPrinter's `_driver` field by reflection. It keeps what the
 * code sets and plays a register with a fiscal storage: device tables, a shift, an open receipt
 * with its positions and payment registers Summ1..Summ16, cash in the drawer, marking-code checks
 * and the paper it prints (an image draws only with paper in). Every method sets ResultCode (0, or
 * the register's error code) and returns it.
 */
using System.Dynamic;

namespace Sydatra.Hardware.Stubs
{
    public class ShtrihDriver : RecordingComDriver
    {
        public class Receipt
        {
            public int CheckType;
            public object? TaxType;
            public string? CustomerEmail;
            public int DocumentNumber;
            public readonly List<(string Text, decimal Quantity, decimal Price, int Tax, string? MarkingCode)> Items = new();
            public readonly Dictionary<int, decimal> Payments = new();
            public readonly Dictionary<int, object?> Tags = new();
            public decimal Total => Items.Sum(i => Math.Round(i.Quantity * i.Price, 2));
        }

        /// <summary>Device tables: (table, row, field) to value.</summary>
        public Dictionary<(int, int, int), object> Tables { get; } = new();
        public List<string> Paper { get; } = new();
        public List<Receipt> Receipts { get; } = new();
        public Receipt? Open { get; private set; }
        public bool SessionOpen { get; private set; }
        public int SessionNumber { get; private set; }
        public int DocumentNumber { get; private set; }
        public int ReceiptNumber { get; private set; }
        public decimal Cash { get; private set; }
        public bool PaperPresent { get; set; } = true;
        public int XReports { get; private set; }

        private readonly HashSet<string> _acceptedCodes = new();
        private string? _checkedCode;
        private string _lastValueField = "ValueOfFieldString";
        private string _lastTagField = "TagValueStr";

        public string KktSerial = "0012345678";
        public string FnSerial = "9999078900012345";
        public string Rnm = "0000000001012345";
        public string Inn = "007707083893";

        public ShtrihDriver()
        {
            Tables[(18, 1, 1)] = "0000000" + KktSerial;
            Tables[(18, 1, 3)] = Rnm;
            Tables[(17, 1, 17)] = 4; // ФФД 1.2

            On("WriteTable", (d, a) => { Tables[Cell()] = Properties[_lastValueField]!; return 0; });
            On("ReadTable", (d, a) =>
            {
                if (!Tables.TryGetValue(Cell(), out var v)) return Error(93, "Поле не найдено");
                if (v is int i) Properties["ValueOfFieldInteger"] = i; else Properties["ValueOfFieldString"] = v;
                return 0;
            });
            On("GetECRStatus", (d, a) =>
            {
                Properties["ReceiptRibbonIsPresent"] = PaperPresent;
                Properties["ReceiptRibbonOpticalSensor"] = PaperPresent;
                Properties["SerialNumber"] = KktSerial;
                Properties["INN"] = Inn;
                Properties["ECRMode"] = Mode;
                Properties["ECRFlags"] = 0x800;
                return 0;
            });
            On("GetShortECRStatus", (d, a) => { Properties["ECRMode"] = Mode; return 0; });
            On("FNGetStatus", (d, a) =>
            {
                Properties["FNSessionState"] = SessionOpen ? 1 : 0;
                Properties["SerialNumber"] = FnSerial;
                Properties["Date"] = DateTime.Now.Date;
                Properties["Time"] = DateTime.Now;
                Properties["DocumentNumber"] = DocumentNumber;
                return 0;
            });
            On("FNGetCurrentSessionParams", (d, a) =>
            {
                Properties["SessionNumber"] = SessionNumber;
                Properties["ReceiptNumber"] = ReceiptNumber;
                return SessionOpen ? 0 : Error(22, "Смена закрыта");
            });
            On("GetLongSerialNumberAndLongRNM", (d, a) => { Properties["RNM"] = Rnm; return 0; });

            On("FNBeginOpenSession", (d, a) => SessionOpen ? Error(22, "Смена открыта") : 0);
            On("FNOpenSession", (d, a) =>
            {
                if (SessionOpen) return Error(22, "Смена открыта");
                SessionOpen = true;
                SessionNumber++;
                ReceiptNumber = 0;
                DocumentNumber++;
                Print($"ОТКРЫТИЕ СМЕНЫ {SessionNumber}");
                return 0;
            });
            On("FNBeginCloseSession", (d, a) => SessionOpen ? 0 : Error(22, "Смена закрыта"));
            On("FNCloseSession", (d, a) =>
            {
                if (!SessionOpen) return Error(22, "Смена закрыта");
                SessionOpen = false;
                DocumentNumber++;
                Print($"ЗАКРЫТИЕ СМЕНЫ {SessionNumber}");
                return 0;
            });
            On("PrintReportWithoutCleaning", (d, a) => { XReports++; Print($"СУТОЧНЫЙ ОТЧЕТ БЕЗ ГАШЕНИЯ {SessionNumber}"); return 0; });

            On("OpenCheck", (d, a) =>
            {
                if (!SessionOpen) return Error(22, "Смена закрыта");
                if (Open != null) return Error(74, "Чек уже открыт");
                Open = new Receipt { CheckType = Convert.ToInt32(Properties["CheckType"]) };
                return 0;
            });
            On("FNOperation", (d, a) =>
            {
                if (Open == null) return Error(74, "Чек не открыт");
                Open.Items.Add(((string)Properties["StringForPrinting"]!, Convert.ToDecimal(Properties["Quantity"]),
                    Convert.ToDecimal(Properties["Price"]), Convert.ToInt32(Properties["Tax1"]), null));
                return 0;
            });
            On("FNSendCustomerEmail", (d, a) => Open == null ? Error(74, "Чек не открыт") : Set(() => Open.CustomerEmail = (string)Properties["CustomerEmail"]!));
            On("FNSendTag", (d, a) => Tag());
            On("FNSendTagOperation", (d, a) => Tag());
            On("FNAddTag", (d, a) => Tag());
            On("FNCloseCheckEx", (d, a) =>
            {
                if (Open == null) return Error(74, "Чек не открыт");
                var pays = Enumerable.Range(1, 16).ToDictionary(i => i, i => Convert.ToDecimal(this["Summ" + i] ?? 0m));
                if (pays.Values.Sum() < Open.Total) return Error(69, "Сумма оплаты меньше итога чека");
                foreach (var p in pays.Where(p => p.Value != 0)) Open.Payments[p.Key] = p.Value;
                Open.TaxType = this["TaxType"];
                Open.DocumentNumber = ++DocumentNumber;
                ReceiptNumber++;
                Properties["DocumentNumber"] = DocumentNumber;
                Properties["FiscalSignAsString"] = FiscalSign(DocumentNumber, Open.Total);
                Receipts.Add(Open);
                foreach (var item in Open.Items) Print($"{item.Text} {item.Quantity}*{item.Price:0.00}");
                Print($"ИТОГ {Open.Total:0.00}");
                Open = null;
                return 0;
            });
            On("FNCancelDocument", (d, a) => Cancel());
            On("SysAdminCancelCheck", (d, a) => Cancel());

            On("FNCheckItemBarcode2", (d, a) =>
            {
                var code = (string)Properties["BarCode"]!;
                // Проверка в ФН: код GS1 с идентификаторами 91 и 92 (ключ и код проверки)
                var local = code.StartsWith("01") && code.Contains("\u001d91") && code.Contains("\u001d92");
                // Статус товара: 1, 2 - реализация, 3, 4 - возврат
                var status = Convert.ToInt32(Properties["ItemStatus"]);
                var statusFits = Open == null || (Open.CheckType == 0 ? status <= 2 : status >= 3);
                Properties["CheckItemLocalResult"] = local ? 1 : 0;
                Properties["CheckItemLocalError"] = local ? 0 : 3;
                Properties["KMServerCheckingStatus"] = !local ? 1 : statusFits ? 15 : 3;
                Properties["KMServerErrorCode"] = !local ? 2 : statusFits ? 0 : 4;
                _checkedCode = code;
                return 0;
            });
            On("FNAcceptMakringCode", (d, a) =>
            {
                if (_checkedCode == null) return Error(2, "Код маркировки не проверен");
                _acceptedCodes.Add(_checkedCode);
                _checkedCode = null;
                return 0;
            });
            On("FNDeclineMarkingCode", (d, a) => { _checkedCode = null; return 0; });
            On("FNSendItemBarcode", (d, a) =>
            {
                var code = (string)Properties["BarCode"]!;
                if (Open == null || Open.Items.Count == 0) return Error(74, "Нет позиции в чеке");
                if (!_acceptedCodes.Remove(code)) return Error(2, "Код маркировки не принят");
                var last = Open.Items[Open.Items.Count - 1];
                Open.Items[Open.Items.Count - 1] = (last.Text, last.Quantity, last.Price, last.Tax, code);
                return 0;
            });

            On("CashIncome", (d, a) => { Cash += Convert.ToDecimal(Properties["Summ1"]); Print($"ВНЕСЕНИЕ {Properties["Summ1"]:0.00}"); return 0; });
            On("CashOutcome", (d, a) =>
            {
                var sum = Convert.ToDecimal(Properties["Summ1"]);
                if (sum > Cash) return Error(70, "Недостаточно наличности в кассе");
                Cash -= sum;
                Print($"ВЫПЛАТА {sum:0.00}");
                return 0;
            });

            On("PrintString", (d, a) => { Print((string)Properties["StringForPrinting"]!); return 0; });
            On("LoadAndPrint2DBarcode", (d, a) => Set(() => Print($"QR {Properties["BarCode"]}")));
            On("LoadImage", (d, a) => File.Exists((string)Properties["FileName"]!) ? 0 : Error(1, "Файл не найден"));
            On("Draw", (d, a) => PaperPresent ? Set(() => Print($"IMAGE {Properties["FileName"]}")) : Error(0x6B, "Нет чековой ленты"));
            On("CutCheck", (d, a) => Set(() => Print("-- отрезка --")));
        }

        private int Mode => Open != null ? 8 : SessionOpen ? 2 : 4;

        private (int, int, int) Cell() =>
            (Convert.ToInt32(Properties["TableNumber"]), Convert.ToInt32(Properties["RowNumber"]), Convert.ToInt32(Properties["FieldNumber"]));

        private void Print(string line) => Paper.Add(line);

        /// <summary>
        /// The fiscal sign here is a plain hash of the document number and the receipt total, so a
        /// test gets the same sign each run for the same document and total. A real fiscal storage
        /// computes the fiscal sign with its own key, so it cannot be worked out from these two
        /// numbers.
        /// </summary>
        private static string FiscalSign(int document, decimal total) =>
            ((uint)(document * 2654435761u ^ (uint)(total * 100))).ToString();

        private int Tag()
        {
            if (Open != null) Open.Tags[Convert.ToInt32(Properties["TagNumber"])] = this[_lastTagField];
            return 0;
        }

        private int Cancel()
        {
            if (Open == null) return Error(0x4A, "Документ не открыт");
            Open = null;
            return 0;
        }

        private int Set(Action action)
        {
            action();
            return 0;
        }

        private int Error(int code, string text)
        {
            Properties["ResultCode"] = code;
            Properties["ResultCodeDescription"] = text;
            return code;
        }

        public override bool TrySetMember(SetMemberBinder binder, object? value)
        {
            if (binder.Name.StartsWith("ValueOfField")) _lastValueField = binder.Name;
            if (binder.Name.StartsWith("TagValue")) _lastTagField = binder.Name;
            return base.TrySetMember(binder, value);
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object?[] args, out object? result)
        {
            Properties["ResultCode"] = 0;
            Properties["ResultCodeDescription"] = "Ошибок нет";
            return base.TryInvokeMember(binder, args, out result);
        }
    }
}

/*
 * Stand-in for the ATOL driver-8 COM server (ProgID AddIn.FPrnM8), which Mono cannot activate. A
 * test puts it into AtolPrinter's `_driver` field. It keeps the properties the code sets, like the
 * COM object, and runs each method against a register model (Atol.Drivers10.Fptr.Kkt: shift,
 * document numbers, fiscal sign, cash, paper), leaving ResultCode/ResultDescription and the read
 * properties (check data, status flags, attributes) as that register has them.
 */
using Atol.Drivers10.Fptr;

namespace Sydatra.Hardware.Stubs
{
    public class AtolFprnDriver : RecordingComDriver
    {
        private int _mode;
        private KktItem? _item;
        private (int Number, Dictionary<int, object> Tags)? _complex;
        private readonly Dictionary<int, object> _pending = new Dictionary<int, object>();

        public Kkt Kkt { get; } = new Kkt();

        public AtolFprnDriver()
        {
            Properties["Mode"] = 0;
            // Version is fixed in this stub, whereas the ATOL driver reports the version of the
            // driver actually installed.
            Properties["Version"] = "8.16.5.0";
            Properties["Is54FZ"] = true;
            foreach (var flag in new[] { "SessionOpened", "OutOfPaper", "PrinterConnectionFailed", "PrinterMechanismError",
                         "PrinterCutMechanismError", "PrinterOverheatError", "CoverOpened", "BatteryLow", "SessionExceedLimit" })
                Properties[flag] = false;

            // AddDevice always leaves DeviceCount at 1 in this stub, however many times it is
            // called, whereas the ATOL driver adds a logical device on each call and raises the
            // count.
            Do("AddDevice", () => { this["DeviceCount"] = 1; return 0; });
            Do("GetCurrentMode", () =>
            {
                (this["OutOfPaper"], this["CoverOpened"], this["PrinterConnectionFailed"]) = (!Kkt.PaperPresent, Kkt.CoverOpened, !Kkt.Connected);
                (this["PrinterMechanismError"], this["PrinterCutMechanismError"], this["PrinterOverheatError"]) = (Kkt.PrinterError, Kkt.CutterError, Kkt.Overheat);
                return 0;
            });
            Do("NewDocument", () => 0);
            Do("ResetMode", () => { _mode = 0; this["Mode"] = 0; _pending.Clear(); return 0; });
            Do("SetMode", () => { _mode = (int)this["Mode"]!; return 0; });
            Do("OpenSession", () => InMode(1) ?? (Kkt.ShiftOpened ? Fail(-3837, "Смена открыта") : OpenShift()));
            Do("Report", () =>
            {
                if (Equals(this["ReportType"], 2))
                    return InMode(2) ?? Print("X-ОТЧЁТ", $"Наличность: {Kkt.Cash:0.00}", Kkt.CutMark);
                if (InMode(3) is int error)
                    return error;
                if (!Kkt.ShiftOpened)
                    return Fail(-3822, "Смена не открыта");
                Register("Отчёт о закрытии смены");
                Kkt.ShiftOpened = false;
                this["SessionOpened"] = false;
                return Print("ОТЧЁТ О ЗАКРЫТИИ СМЕНЫ", $"Смена: {Kkt.ShiftNumber}", Kkt.CutMark);
            });
            Do("CashIncome", () => InMode(1) ?? Cash(Summ, "ВНЕСЕНИЕ"));
            Do("CashOutcome", () => InMode(1) ?? Cash(-Summ, "ВЫПЛАТА"));
            Do("OpenCheck", () =>
            {
                if (InMode(1) is int error)
                    return error;
                if (!Kkt.ShiftOpened)
                    return Fail(-3822, "Смена не открыта");
                if (Kkt.Open != null)
                    return Fail(-3801, "Чек уже открыт");
                Kkt.Open = new KktDocument { Fiscal = true, ReceiptType = (int)this["CheckType"]!, Electronically = Equals(this["CheckMode"], 0) };
                foreach (var tag in _pending)
                    Kkt.Open.Tags[tag.Key] = tag.Value;
                return 0;
            });
            Do("CancelCheck", () => { Kkt.Open = null; return 0; });
            Do("WriteAttribute", () =>
            {
                var tags = _complex?.Tags ?? _item?.Tags ?? Kkt.Open?.Tags ?? _pending;
                tags[(int)this["AttrNumber"]!] = this["AttrValue"]!;
                return 0;
            });
            Do("BeginComplexAttribute", () => { _complex = ((int)this["AttrNumber"]!, new Dictionary<int, object>()); return 0; });
            Do("EndComplexAttribute", () =>
            {
                var complex = _complex!.Value;
                _complex = null;
                (_item?.Tags ?? Kkt.Open!.Tags)[complex.Number] = complex.Tags;
                return 0;
            });
            Do("BeginItem", () => Item(new KktItem()) ?? 0);
            Do("EndItem", () => AddItem(Dec("Summ")));
            Do("Registration", () => Equals(this["CheckType"], 1) ? Item(new KktItem()) ?? AddItem(Dec("Price") * Dec("Quantity") - Dec("DiscountValue")) : Fail(-3803, "Неверный тип чека"));
            Do("Return", () => Equals(this["CheckType"], 2) ? Item(new KktItem()) ?? AddItem(Dec("Price") * Dec("Quantity") - Dec("DiscountValue")) : Fail(-3803, "Неверный тип чека"));
            Do("Payment", () =>
            {
                if (Kkt.Open == null)
                    return Fail(-3802, "Чек не открыт");
                Kkt.Open.Payments.Add(((int)this["TypeClose"]!, Summ));
                return 0;
            });
            Do("CloseCheck", CloseCheck);
            // GetRecord succeeds here without setting any property, whereas the ATOL driver reads
            // the requested record from the device into its properties.
            Do("GetRecord", () => 0);
            Do("GetRegister", () =>
            {
                var last = Kkt.Documents.LastOrDefault();
                this["SerialNumber"] = Kkt.SerialNumber;
                this["CheckNumber"] = Kkt.ReceiptNumber;
                this["Session"] = Kkt.ShiftOpened ? Kkt.ShiftNumber - 1 : Kkt.ShiftNumber;
                this["DocNumber"] = Kkt.DocumentNumber;
                this["FiscalSign"] = last?.FiscalSign ?? "";
                var time = last?.DateTime ?? DateTime.Now;
                (this["Year"], this["Month"], this["Day"], this["Hour"], this["Minute"], this["Second"]) = (time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
                this["SessionExceedLimit"] = Kkt.ShiftExpired;
                return 0;
            });
            Do("ReadAttribute", () =>
            {
                var number = (int)this["AttrNumber"]!;
                this["AttrValue"] = number == 1018 ? Kkt.Inn : number == 1037 ? Kkt.RegistrationNumber : "";
                return 0;
            });
            Do("ReadFNParam", () => { this["InboundStream"] = Kkt.FnNumber; return 0; });
            Do("BeginDocument", () => 0);
            Do("EndDocument", () => 0);
            Do("PrintString", () => Kkt.Open?.Fiscal == true ? Text((string)this["Caption"]!) : Print((string)this["Caption"]!));
            Do("PrintBarcode", () => Print((Equals(this["BarcodeType"], 84) ? "[QR] " : "[ШК] ") + this["Barcode"]));
            Do("PartialCut", () => Print(Kkt.CutMark));
        }

        private decimal Summ => Dec("Summ");

        private decimal Dec(string name) => Convert.ToDecimal(this[name] ?? 0);

        private void Do(string method, Func<int> body) => On(method, (d, a) =>
        {
            var code = body();
            if (code == 0)
                Fail(0, "Ошибок нет");
            return code;
        });

        private int Fail(int code, string description)
        {
            this["ResultCode"] = code;
            this["ResultDescription"] = description;
            return code;
        }

        private int? InMode(int mode) => _mode == mode ? null : Fail(-3804, "Неверный режим");

        private KktDocument Register(string kind, KktDocument? doc = null)
        {
            Kkt.Cashier = _pending.TryGetValue(1021, out var cashier) ? (string)cashier : (string?)this["OperatorName"];
            return Kkt.Register(kind, doc);
        }

        private int OpenShift()
        {
            Kkt.ShiftNumber++;
            Kkt.ShiftOpened = true;
            Kkt.ShiftOpenedAt = DateTime.Now;
            Kkt.ReceiptNumber = 0;
            this["SessionOpened"] = true;
            Register("Отчёт об открытии смены");
            return Print("ОТЧЁТ ОБ ОТКРЫТИИ СМЕНЫ", $"Смена: {Kkt.ShiftNumber}", Kkt.CutMark);
        }

        private int Cash(decimal sum, string title)
        {
            if (Kkt.Cash + sum < 0)
                return Fail(-3805, "Не хватает наличности в кассе");
            Kkt.Cash += sum;
            return Print(title, $"Сумма: {Math.Abs(sum):0.00}", Kkt.CutMark);
        }

        private int? Item(KktItem item)
        {
            if (Kkt.Open == null)
                return Fail(-3802, "Чек не открыт");
            _item = item;
            return null;
        }

        private int AddItem(decimal sum)
        {
            if (_item == null)
                return Fail(-3802, "Позиция не открыта");
            var item = _item;
            _item = null;
            (item.Name, item.Price, item.Quantity, item.Sum) = ((string)this["Name"]!, Dec("Price"), Dec("Quantity"), sum);
            (item.TaxType, item.Department) = ((int)this["TaxTypeNumber"]!, (int)this["Department"]!);
            if (string.IsNullOrEmpty(item.Name) || item.Quantity <= 0 || sum < 0)
                return Fail(-3806, "Неверные параметры позиции");
            Kkt.Open!.Items.Add(item);
            return 0;
        }

        private int CloseCheck()
        {
            var doc = Kkt.Open;
            if (doc == null)
                return Fail(-3802, "Чек не открыт");
            if (doc.Electronically && !doc.Tags.ContainsKey(1008))
                return Fail(-3807, "Не указан телефон или e-mail покупателя");
            var paid = doc.Payments.Sum(p => p.Sum);
            var cash = doc.Payments.Where(p => p.Type == 0).Sum(p => p.Sum);
            if (paid < doc.Total || paid - cash > doc.Total)
                return Fail(-3808, "Сумма оплаты не сходится с итогом чека");
            var cashFlow = doc.ReceiptType == 1 ? cash - (paid - doc.Total) : (paid - doc.Total) - cash;
            if (Kkt.Cash + cashFlow < 0)
                return Fail(-3805, "Не хватает наличности в кассе");
            Kkt.Cash += cashFlow;
            Kkt.ReceiptNumber++;
            Register("Кассовый чек", doc);
            Kkt.Open = null;
            if (doc.Electronically)
                return 0;
            var lines = new List<string> { doc.ReceiptType == 1 ? "КАССОВЫЙ ЧЕК ПРИХОД" : "КАССОВЫЙ ЧЕК ВОЗВРАТ ПРИХОДА" };
            lines.AddRange(doc.Text);
            lines.AddRange(doc.Items.Select(i => $"{i.Name} {i.Quantity} x {i.Price:0.00} = {i.Sum:0.00}"));
            lines.Add($"ИТОГ {doc.Total:0.00}");
            lines.Add($"ФД {doc.Number} ФП {doc.FiscalSign}");
            return Print(lines.ToArray());
        }

        private int Text(string line)
        {
            Kkt.Open!.Text.Add(line);
            return 0;
        }

        private int Print(params string[] lines)
        {
            if (Kkt.PaperPresent == false)
                return Fail(-3809, "Нет бумаги");
            Kkt.Paper.AddRange(lines);
            return 0;
        }
    }
}

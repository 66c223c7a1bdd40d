/*
 * Stand-in for the Tremol ZFPLab server, which commands a Tremol fiscal printer: each GET path is
 * one command, Name(Key=Value,...). It keeps the receipt, the daily totals and the printed text,
 * refuses commands the receipt state does not allow (status 400), and answers read commands with
 * Res elements, one per line.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

namespace Sydatra.Hardware.Stubs
{
    public sealed class TremolServer : HttpStandIn
    {
        public List<string> Commands { get; } = new List<string>();
        /// <summary>Printed text, receipts included, line by line.</summary>
        public List<string> Printed { get; } = new List<string>();
        public bool ReceiptOpen { get; private set; }
        public int ReceiptCounter { get; private set; }
        public int ZReports { get; private set; }
        /// <summary>Turnover of the day by payment type (0 cash, 1 card, 4 credit).</summary>
        public Dictionary<int, decimal> Turnover { get; } = new Dictionary<int, decimal>();
        public decimal Cash { get; private set; }

        private decimal _total, _paid;

        public string Url => $"http://127.0.0.1:{Port}";

        protected override (int, string) Handle(HttpListenerRequest request, string body)
        {
            var command = Uri.UnescapeDataString(request.RawUrl.TrimStart('/'));
            Commands.Add(command);
            var open = command.IndexOf('(');
            var name = command.Substring(0, open);
            var args = command.Substring(open + 1, command.Length - open - 2).Split(',')
                .Where(a => a.Contains('=')).ToDictionary(a => a.Substring(0, a.IndexOf('=')), a => a.Substring(a.IndexOf('=') + 1));
            decimal Number(string key) => decimal.Parse(args[key], CultureInfo.InvariantCulture);

            switch (name)
            {
                case "OpenReceipt_V2":
                    if (ReceiptOpen) return Error("Receipt is already opened");
                    ReceiptOpen = true;
                    _total = _paid = 0;
                    break;
                case "SellPLUWithSpecifiedVat":
                    if (!ReceiptOpen) return Error("Receipt is not opened");
                    var sum = Number("Price") * Number("Quantity") + (args.ContainsKey("DiscAddV") ? Number("DiscAddV") : 0);
                    _total += sum;
                    Printed.Add($"{args["NamePLU"]} {args["OptionVATClass"]} {sum:0.00}");
                    break;
                case "Payment":
                    if (!ReceiptOpen) return Error("Receipt is not opened");
                    Pay(int.Parse(args["OptionPaymentType"]), Number("Amount"));
                    break;
                case "CashPayCloseReceipt":
                    if (!ReceiptOpen) return Error("Receipt is not opened");
                    if (_paid < _total) Pay(0, _total - _paid);
                    ReceiptOpen = false;
                    ReceiptCounter++;
                    break;
                case "CancelReceipt":
                    ReceiptOpen = false;
                    break;
                case "PrintText":
                    Printed.Add(args.TryGetValue("Text", out var text) ? text : "");
                    break;
                case "ReceivedOnAccount_PaidOut":
                    if (ReceiptOpen) return Error("Receipt is opened");
                    if (Cash + Number("Amount") < 0) return Error("Not enough cash");
                    Cash += Number("Amount");
                    break;
                case "PrintDailyReport":
                    if (ReceiptOpen) return Error("Receipt is opened");
                    Printed.Add($"{args["OptionZeroing"]} report: " + string.Join(", ", Turnover.Select(t => $"{t.Key}={t.Value:0.00}")));
                    if (args["OptionZeroing"] == "Z")
                    {
                        ZReports++;
                        Turnover.Clear();
                    }
                    break;
                case "ReadCurrentReceiptInfo":
                    return Result(("IsReceiptOpened", ReceiptOpen ? "1" : "0"));
                case "ReadDateTime":
                    // The date and time come from the computer running this stub, not from a
                    // printer clock as on a real device.
                    return Result(("DateTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)));
                case "ReadLastReceiptNum":
                    return Result(("TotalReceiptCounter", ReceiptCounter.ToString(CultureInfo.InvariantCulture)));
                case "ReadSerialAndFiscalNums":
                    // Serial and fiscal memory numbers are fixed here, whereas a real printer
                    // reports its own.
                    return Result(("SerialNum", "ZK000001"), ("FMNum", "50000001"));
                case "Settings":
                // These commands are accepted but leave no trace in Printed or the totals in this
                // stub, whereas a real printer feeds or cuts its paper or prints the barcode.
                case "PaperFeed":
                case "CutPaper":
                case "PrintBarcode":
                case "ReadStatusFP":
                    break;
                default:
                    return Error("Unknown command " + name);
            }
            return Result();
        }

        private void Pay(int type, decimal amount)
        {
            Turnover[type] = (Turnover.TryGetValue(type, out var sum) ? sum : 0) + amount;
            if (type == 0) Cash += amount;
            _paid += amount;
        }

        private static (int, string) Error(string message) => (400, "<Res Code=\"1\" Message=\"" + message + "\" />");

        private static (int, string) Result(params (string Name, string Value)[] values) =>
            (200, "<Res Code=\"0\">\n" + string.Concat(values.Select(v => $"<Res Name=\"{v.Name}\" Value=\"{v.Value}\" Type=\"Text\" />\n")) + "</Res>");
    }
}

/*
 * The card terminal and bank behind the console-program stand-ins: approves sales, refunds and
 * cancels of sales it holds, makes up RRNs and authorization codes, prints slips and keeps the
 * shift's journal in a file (one "type;rrn;auth;amount" line each) until the day is closed.
 */
using System.Text;

namespace Sydatra.Hardware.Stubs.PaymentTools
{
    internal sealed class TerminalException : Exception
    {
        public int Code { get; }
        public TerminalException(int code, string message) : base(message) => Code = code;
    }

    internal sealed class Terminal
    {
        public const int OriginalNotFound = 25;
        public static readonly Encoding Cp1251 = Encoding.GetEncoding(1251);
        private readonly string _journalFile;

        public Terminal(string journalFile) => _journalFile = journalFile;

        public List<string[]> Journal => File.Exists(_journalFile)
            ? File.ReadAllLines(_journalFile).Select(l => l.Split(';')).ToList()
            : new List<string[]>();

        /// <summary>Проводит операцию и возвращает запись журнала: тип, RRN, код авторизации, сумму</summary>
        public string[] Run(string type, int amount, string? originalRrn = null)
        {
            if (type != "SALE")
            {
                var original = Journal.FirstOrDefault(r => r[0] == "SALE" && r[1] == originalRrn);
                if (original == null)
                    throw new TerminalException(OriginalNotFound, "ORIGINAL TRANSACTION NOT FOUND");
                if (amount <= 0)
                    amount = int.Parse(original[3]);
            }
            var rrn = (100000000000L + Journal.Count + 1 + DateTime.Now.Ticks / TimeSpan.TicksPerSecond % 100000 * 1000).ToString();
            var record = new[] { type, rrn, (Math.Abs(rrn.GetHashCode()) % 1000000).ToString("d6"), amount.ToString() };
            File.AppendAllLines(_journalFile, new[] { string.Join(";", record) });
            return record;
        }

        public static string[] Slip(string[] record) => new[]
        {
            "TEST TERMINAL", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"), record[0],
            $"RRN: {record[1]}", $"AUTH: {record[2]}", $"SUM: {int.Parse(record[3]) / 100m:0.00} RUB", "APPROVED"
        };

        /// <summary>Итоги смены по типам операций: тип, количество, сумма</summary>
        public IEnumerable<(string Type, int Count, int Amount)> Totals() =>
            Journal.GroupBy(r => r[0]).Select(g => (g.Key, g.Count(), g.Sum(r => int.Parse(r[3]))));

        public string[] Report(bool closeDay)
        {
            var lines = new List<string> { "TEST TERMINAL", closeDay ? "CLOSE DAY" : "REPORT" };
            lines.AddRange(Totals().Select(t => $"{t.Type}: {t.Count} {t.Amount / 100m:0.00}"));
            if (closeDay && File.Exists(_journalFile))
                File.Delete(_journalFile);
            return lines.ToArray();
        }
    }
}

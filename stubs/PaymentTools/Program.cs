/*
 * Stand-in for the card terminals' console programs, chosen by the name it is copied under:
 * - any other name: the acquiring console program (--processing, --operation, --data in.json,
 *   --output out.json; an error goes to pex.json as a ProcessingException, or to ex.json);
 * - pilot_nt_caller.exe: the Pilot NT caller (-op, -a, -rrn, -rf res.txt, -sf slip.txt; -n prints
 *   the PIN pad's SetGUIHandles lines);
 * - ...CommandLineTool.exe: the Arcus2 command-line tool (/o, /a, /r; writes cheq.out, output.dat
 *   (rc, rrn, authCode) and output_ex.txt (TEXT_MSG) into the Arcus2 folder);
 * - inpas_caller.exe: the INPAS caller (-o, -a, -r, -l; prints "<field code>=<value>" lines).
 * Each keeps its terminal's journal beside it (see Terminal.cs). With PAYMENT_TOOL_LINGER=N in its
 * environment, the acquiring program and the Pilot NT caller stay running N seconds after writing
 * their result, as a program that waits on its own window would.
 */
using System.Reflection;
using Newtonsoft.Json;
using Sydatra.Hardware.Processing;
using Sydatra.Hardware.Processing.Console;

namespace Sydatra.Hardware.Stubs.PaymentTools
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()!.Location);
            if (name == "pilot_nt_caller")
                return Pilot(args);
            if (name.EndsWith("CommandLineTool"))
                return Arcus(args);
            if (name == "inpas_caller")
                return Inpas(args);
            return Acquiring(args);
        }

        private static string? Arg(string[] args, string key)
        {
            var i = Array.IndexOf(args, key);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        private static int Acquiring(string[] args)
        {
            var output = Arg(args, "--output")!;
            var folder = Path.GetDirectoryName(output)!;
            try
            {
                var processing = (ProcessingType)Enum.Parse(typeof(ProcessingType), Arg(args, "--processing")!);
                var data = JsonConvert.DeserializeObject<OperationData>(File.ReadAllText(Arg(args, "--data")!))!;
                var terminal = new Terminal(Path.Combine(folder, processing + ".journal"));
                TransactionResponse Run(string type, string? rrn = null) =>
                    Respond(terminal.Run(type, data.Amount, rrn?.Split(';')[0]));
                // Every operation is answered at once from the journal file, with no card read and
                // no host called; PreAuth approves the full amount without writing a journal line,
                // and journal records always carry a fixed masked card, expiry and terminal data.
                object? result = (ProcessingOperation)Enum.Parse(typeof(ProcessingOperation), Arg(args, "--operation")!) switch
                {
                    ProcessingOperation.Login => null,
                    ProcessingOperation.PreAuth => new PreAuthResult { Amount = data.Amount },
                    ProcessingOperation.Sell => Run("SALE"),
                    ProcessingOperation.ConfirmSell => new TransactionResponse(data.TransactionId!, Array.Empty<string[]>()),
                    ProcessingOperation.Return => Run("REFUND", data.TransactionId),
                    ProcessingOperation.CancelSell or ProcessingOperation.CancelTransaction or ProcessingOperation.CurrentShiftReturn => Run("CANCEL", data.TransactionId),
                    ProcessingOperation.GetReport or ProcessingOperation.GetDetailedReport => terminal.Report(false),
                    ProcessingOperation.Encashment => new EncashmentResponse(terminal.Report(false),
                        terminal.Totals().Select(t => new TransactionDescription(t.Type, t.Count, t.Amount)).ToArray()),
                    ProcessingOperation.GetJournal => terminal.Journal.Select(r => new ProcessingJournalRecord(r[1], r[1], "************0000", "12/99", "TEST",
                        r[3], r[0] == "SALE" ? ProcessingJournalRecordType.Sell : r[0] == "REFUND" ? ProcessingJournalRecordType.Return : ProcessingJournalRecordType.Cancel,
                        "00000001", "000000000001", "", "", r[2], r[3], r[1], "TEST")).ToArray(),
                    var operation => throw new NotSupportedException(operation.ToString())
                };
                if (result is EncashmentResponse)
                    terminal.Report(true);
                File.WriteAllText(output, JsonConvert.SerializeObject(result));
            }
            catch (TerminalException e)
            {
                File.WriteAllText(Path.Combine(folder, "pex.json"),
                    JsonConvert.SerializeObject(new ProcessingException(e.Code, e.Message, ProcessingExceptionReason.TerminalError)));
            }
            catch (Exception e)
            {
                File.WriteAllText(Path.Combine(folder, "ex.json"), JsonConvert.SerializeObject(new Exception(e.Message)));
            }
            Linger();
            return 0;
        }

        private static void Linger() =>
            Thread.Sleep(int.Parse(Environment.GetEnvironmentVariable("PAYMENT_TOOL_LINGER") ?? "0") * 1000);

        private static TransactionResponse Respond(string[] record) => new TransactionResponse(record[1], new[] { Terminal.Slip(record) });

        private static int Pilot(string[] args)
        {
            var terminal = new Terminal("pilot_nt.journal");
            var op = Arg(args, "-op");
            var result = new List<string>();
            string[] slip;
            void Display(int command, string text, int line) =>
                Console.WriteLine($"SetGUIHandles::command={command}\x1bstringValue={text}\x1bintValue={line}");
            try
            {
                if (op == "close" || op == "report")
                    slip = terminal.Report(op == "close");
                else
                {
                    var amount = int.Parse(Arg(args, "-a") ?? "0");
                    if (args.Contains("-n"))
                    {
                        // The three PIN-pad screens are printed one after another with nothing
                        // awaited, where a real terminal waits for the card and the PIN before
                        // approving.
                        Display(1, $"СУММА {amount / 100m:0.00}", 1);
                        Display(2, "ВВЕДИТЕ ПИН", 0);
                        Display(1, "ОДОБРЕНО", 4);
                    }
                    var record = terminal.Run(op == "1" ? "SALE" : op == "3" ? "REFUND" : "CANCEL", amount, Arg(args, "-rrn"));
                    result.AddRange(new[] { $"RRN={record[1]}", $"AuthCode={record[2]}", "CardID=************0000", $"Hash={record[1].GetHashCode():x8}" });
                    slip = Terminal.Slip(record);
                }
                result.Insert(0, "result=0");
                File.WriteAllText(Arg(args, "-sf")!, string.Join(Environment.NewLine, slip), Terminal.Cp1251);
            }
            catch (TerminalException e)
            {
                result.Add($"result={4100 + e.Code}");
            }
            File.WriteAllLines(Arg(args, "-rf")!, result, Terminal.Cp1251);
            Linger();
            return 0;
        }

        private static int Arcus(string[] args)
        {
            var folder = Path.Combine(Directory.GetCurrentDirectory(), @"c:\arcus2");
            string? Switch(char key) => args.FirstOrDefault(a => a.Length > 1 && a[0] == '/' && a[1] == key)?.Substring(2);
            var terminal = new Terminal(Path.Combine(folder, "arcus.journal"));
            var output = new List<string>();
            var message = new List<string>();
            try
            {
                var op = int.Parse(Switch('o')!);
                var amount = int.Parse(Switch('a') ?? "0");
                string[] slip;
                if (op == 7 || op == 10)
                    slip = terminal.Report(op == 10);
                else
                {
                    var rrn = op == 2 ? terminal.Journal.LastOrDefault(r => r[0] == "SALE")?[1] : Switch('r');
                    var record = terminal.Run(op == 1 ? "SALE" : op == 3 ? "REFUND" : "CANCEL", amount, rrn);
                    output.Add($"rrn={record[1]}");
                    output.Add($"authCode={record[2]}");
                    slip = Terminal.Slip(record);
                }
                output.Insert(0, "rc=0");
                File.WriteAllLines(Path.Combine(folder, "cheq.out"), slip, Terminal.Cp1251);
            }
            catch (TerminalException e)
            {
                output.Add($"rc={e.Code}");
                message.Add($"TEXT_MSG={e.Message}");
            }
            File.WriteAllLines(Path.Combine(folder, "output.dat"), output, Terminal.Cp1251);
            File.WriteAllLines(Path.Combine(folder, "output_ex.txt"), message, Terminal.Cp1251);
            return 0;
        }

        private static int Inpas(string[] args)
        {
            string? Switch(char key) => args.FirstOrDefault(a => a.Length > 1 && a[0] == '-' && a[1] == key)?.Substring(2);
            var terminal = new Terminal("inpas.journal");
            var output = new List<string>();
            try
            {
                var op = int.Parse(Switch('o')!);
                var amount = int.Parse(Switch('a') ?? "0");
                string[] slip = Array.Empty<string>();
                if (op == 0x3B || op == 0x3F)
                {
                    var totals = terminal.Totals().ToList();
                    int Sum(string type, bool count) => totals.Where(t => t.Type == type).Sum(t => count ? t.Count : t.Amount);
                    output.AddRange(new[] { $"29={Sum("SALE", false)}", $"30={Sum("SALE", true)}", $"31={Sum("REFUND", false)}", $"32={Sum("REFUND", true)}" });
                    slip = terminal.Report(op == 0x3B);
                }
                else if (op != 0x1A)
                {
                    var record = terminal.Run(op == 1 ? "SALE" : op == 0x1D ? "REFUND" : "CANCEL", amount, Switch('r'));
                    output.AddRange(new[] { $"14={record[1]}", $"13={record[2]}", "15=00", "10=************0000" });
                    slip = Terminal.Slip(record);
                }
                output.Insert(0, "39=1");
                output.AddRange(slip.Select(l => "90=" + l));
            }
            catch (TerminalException e)
            {
                output.AddRange(new[] { "39=0", $"15={e.Code}", $"19={e.Message}" });
            }
            output.ForEach(Console.WriteLine);
            return 0;
        }
    }
}

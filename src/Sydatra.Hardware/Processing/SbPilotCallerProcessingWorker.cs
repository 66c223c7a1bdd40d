/*
 * Runs payment operations by launching pilot_nt_caller.exe with command-line arguments, then
 * reading its key=value result file and slip file from the exchange folder. Each operation builds
 * an Arguments chain and a result builder, and Execute runs ExecuteInternal on the thread pool.
 * While the tool runs, stdout lines with the SetGUIHandles:: prefix update header, PIN and footer
 * texts, which are raised through MessageChanged. A static flag allows one call at a time across
 * all instances, and transaction IDs travel as "RRN;AuthCode", optionally followed by ";CardID".
 */
using System.Diagnostics;
using System.Text;
using Sydatra.Hardware.Processing.SbPilot;
using Native = Sydatra.Hardware.Processing.SbPilot.Native;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Processing;

public sealed class SbPilotCallerProcessingWorker : HardwareBase, IProcessingWorker
{
    private readonly string _sbPilotPath;
    private readonly string _exchangePath;
    private readonly string _applicationPath;

    /// <summary>
    /// Смена какой-либо информации на ПИН-паде
    /// </summary>
    public event EventHandler<MessageChangedEventArgs>? MessageChanged;

    private void OnStateNotification(string header, string pin, string footer)
    {
        MessageChanged?.Invoke(this, new MessageChangedEventArgs(header, pin, footer));
    }

    public bool SupportsJournal => false;

    public bool SupportsSellEmergencyCancel => false;

    public bool SupportUserCancelation => false;

    /// <summary>
    ///     Indicates that processing supports cancelation of transaction with (generated) transactionId.
    ///     Use <see cref="IProcessingWorker.CancelTransaction"/> method.
    /// </summary>
    public bool SupportsUniversalCancel => false;

    /// <summary>
    /// Builds the tool's command line as one space-separated string; each With method appends and
    /// returns the same instance so calls chain, and ToString gives the final text.
    /// </summary>
    private class Arguments
    {
        private readonly StringBuilder _args = new StringBuilder();

        public Arguments WithCloseDay() => Append("-op", "close");
        public Arguments WithReport() => Append("-op", "report");
        public Arguments WithRollback() => Append("-op", "rollback");
        public Arguments WithCommit() => Append("-op", "commit");

        /// <summary>
        /// Appends -op with the type's numeric value and -a with the amount, plus -hash only for a
        /// non-empty hash; e.g. a type valued 1, amount 15000 and no hash give "-op 1 -a 15000".
        /// </summary>
        public Arguments WithAuth(Native.TransactionType type, int amount, string? hash)
        {
            Append("-op", ((int)type).ToString())
                .WithAmount(amount);

            if (!string.IsNullOrEmpty(hash))
                Append("-hash", hash);

            return this;
        }

        public Arguments WithAmount(int amount) => Append("-a", amount.ToString());
        public Arguments WithAuthCode(string authCode) => Append("-authcode", authCode);
        public Arguments WithRrn(string rrn) => Append("-rrn", rrn);

        public Arguments WithQuiet() => Append("-q");
        public Arguments WithNotify() => Append("-n");
        public Arguments WithResult(string resultPath) => Append("-rf", resultPath);
        public Arguments WithSlip(string slipPath) => Append("-sf", slipPath);

        /// <summary>
        /// Splits an "RRN;AuthCode" ID into -rrn and -authcode, skipping blank parts and ignoring
        /// any third part such as a card ID; " 123 ;456;789" gives "-rrn 123 -authcode 456".
        /// </summary>
        public Arguments WithTransactionId(string transactionId)
        {
            if (string.IsNullOrWhiteSpace(transactionId))
                return this;

            var splitted = transactionId.Split(';');
            if(splitted.Length >0 && !string.IsNullOrWhiteSpace(splitted[0]))
                WithRrn(splitted[0].Trim());
            if (splitted.Length > 1 && !string.IsNullOrWhiteSpace(splitted[1]))
                WithAuthCode(splitted[1].Trim());

            return this;
        }

        /// <summary>
        /// Wraps any argument containing a space or double quote in quotes, escaping inner quotes
        /// with a backslash: x y becomes "x y", ab"c becomes "ab\"c".
        /// </summary>
        private Arguments Append(params string[] args)
        {
            foreach (var arg in args)
            {
                if (_args.Length > 0)
                    _args.Append(" ");

                if (arg.Contains(" ") || arg.Contains("\""))
                    _args.Append("\"").Append(arg.Replace("\"", "\\\"")).Append("\"");
                else
                    _args.Append(arg);
            }

            return this;
        }

        public override string ToString() => _args.ToString();
    }

    private const string MessagePrefix = "SetGUIHandles::";
    private const char Esc = '\x1b';
    /// <summary>
    /// Static, so one busy flag is shared by every instance in the process; 1 means a call is
    /// inside ExecuteInternal's try block.
    /// </summary>
    private static volatile int _isInProcess = 0;

    public SbPilotCallerProcessingWorker(string sbPilotPath, string applicationPath, string exchangePath)
    {
        _sbPilotPath = sbPilotPath;
        _exchangePath = exchangePath;
        _applicationPath = applicationPath;
    }

    private Task<R> Execute<R>(Arguments arguments, Func<IDictionary<string, string>, string, R> buildResult)
    {
        return Task.Run(() => ExecuteInternal(arguments, buildResult));
    }

    private R ExecuteInternal<R>(Arguments arguments, Func<IDictionary<string, string>, string, R> buildResult)
    {
        // All path checks run before the busy flag is taken, so a failed check throws without
        // touching it. An empty constructor path falls back to SB_PILOT_NT_PATH on every call.
        if (!Directory.Exists(_exchangePath))
            throw new ProcessingException(string.Format(Resources.ExchangePathNotExists0, _exchangePath));

        var path = Path.Combine(_applicationPath, "pilot_nt_caller.exe");
        if (!File.Exists(path))
            throw new ProcessingException(string.Format(Resources.FileNotFound0, path));


        var sbPilotPath = _sbPilotPath;
        if (string.IsNullOrEmpty(sbPilotPath))
            sbPilotPath = Environment.GetEnvironmentVariable("SB_PILOT_NT_PATH");

        if (string.IsNullOrEmpty(sbPilotPath))
            throw new ProcessingException(Resources.PathToPilot_ntDllNotFoundSpecifySB_PILOT_NT_PATHEnvironmentVariable);

        if (!File.Exists(Path.Combine(sbPilotPath, "pilot_nt.dll")))
            throw new ProcessingException(string.Format(Resources.Pilot_ntDllNotFoundAt0, sbPilotPath));


        var output = Path.Combine(_exchangePath, "res.txt");
        var slip = Path.Combine(_exchangePath, "slip.txt");

        // Completion is judged only by the result file existing, so CleanFiles runs on both paths
        // before launch and a lingering process can be killed once res.txt appears.
        var isTaskCompleted = () => File.Exists(output);

        // Exchange returns the previous value: 0 means this call took the flag. The busy throw
        // stays outside the try so the finally cannot clear a flag owned by the running call.
        if (Interlocked.Exchange(ref _isInProcess, 1) != 0)
            throw new ProcessingException(Resources.ExecuteInternal_PilotNTCallerIsBusy);

        try
        {
            var header = string.Empty;
            var pin = string.Empty;
            var footer = string.Empty;

            // Also covers a pilot_nt_caller started elsewhere: it gets two seconds to finish
            // before the call gives up as busy.
            var isRunning = Process.GetProcessesByName("pilot_nt_caller").Any(e => !e.HasExited);
            if (isRunning)
            {
                Thread.Sleep(2000);
                isRunning = Process.GetProcessesByName("pilot_nt_caller").Any(e => !e.HasExited);
                if(isRunning)
                    throw new ProcessingException(Resources.ExecuteInternal_PilotNTCallerIsBusy);
            }

            ConsoleProcessingWorker.CleanFiles(output, slip);

            arguments
                .WithQuiet()
                .WithResult(output)
                .WithSlip(slip);

            var args = arguments.ToString();

            var processStartInfo = new ProcessStartInfo
            {
                FileName = path,
                WorkingDirectory = sbPilotPath,
                Arguments = args,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                UseShellExecute = false
            };
            using var pr = new Process { StartInfo = processStartInfo };
            // Standard error is read only when the tool exits nonzero without a result file, to
            // append its text to the exception.
            pr.StartInfo.RedirectStandardOutput = true;
            pr.StartInfo.RedirectStandardError = true;

            // Runs on the output-reader thread. header, pin and footer are captured locals, so
            // each notification builds on earlier lines and then raises MessageChanged with all
            // three texts.
            pr.OutputDataReceived += (s, e) =>
            {
                if (!string.IsNullOrEmpty(e.Data) && e.Data.StartsWith(MessagePrefix))
                {
                    var dic = ToKeyValue(e.Data.Substring(MessagePrefix.Length).Split(Esc));

                    var command = (Native.NotificationCommand)int.Parse(dic["command"]);
                    var strValue = dic["stringValue"];
                    var intValue = int.Parse(dic["intValue"]);

                    switch (command)
                    {
                        // intValue 3 or less sets the header, higher sets the footer; e.g. 2
                        // updates the header, 5 the footer.
                        case Native.NotificationCommand.ICMD_DISP_STRING_1:
                            if (intValue <= 3)
                                header = strValue;
                            else
                                footer = strValue;
                            break;
                        case Native.NotificationCommand.ICMD_DISP_STRING_2:
                            pin = strValue;
                            break;
                        case Native.NotificationCommand.ICMD_DISP_CLEAR:
                            header = pin = footer = string.Empty;
                            break;
                        case Native.NotificationCommand.ICMD_SHOW_INPUT:
                            break;
                        case Native.NotificationCommand.ICMD_GET_KEY:
                            break;
                    }

                    OnStateNotification(header, pin, footer);
                }
            };

            if (!pr.Start())
            {
                throw new ProcessingException(string.Format(
                    Resources.ConsoleProcessingWorker_ExecuteInternal_FailedToStart01, path, args));
            }

            pr.BeginOutputReadLine();

            // Waits 45 seconds, then in 10-second steps, until the process exits. After a timeout,
            // if the result file exists, the process is killed and the wait ends; a failed kill
            // also ends it.
            for (var wait = 45000; !pr.WaitForExit(wait); wait = 10000)
            {
                if (isTaskCompleted())
                {
                    try
                    {
                        pr.Kill();
                        pr.WaitForExit();
                        break;
                    }
                    catch
                    {
                        break;
                    }
                }
            }

            // A nonzero exit code is an error only without res.txt; otherwise its result field
            // decides.
            if (pr.ExitCode != 0 && !File.Exists(output))
            {
                var err = pr.StandardError.ReadToEnd();
                throw new ProcessingException(string.Format(
                    Resources.ConsoleProcessingWorker_ExecuteInternal_ConsoleToolExitWithUnexpectedCode0,
                    pr.ExitCode) + Environment.NewLine + err);
            }

            if (!File.Exists(output))
                throw new ProcessingException($"Operation finished without any result, expected: {output}");

            var slipText = File.Exists(slip) ? File.ReadAllText(slip, Windows1251.Encoding) : null;

            var lines = File.ReadAllLines(output, Windows1251.Encoding);
            var dic = ToKeyValue(lines);

            // The result code is passed to CommandWrapper.CheckError before the builder runs; a
            // missing or non-numeric result throws and is wrapped below.
            CommandWrapper.CheckError(int.Parse(dic["result"]));

            return buildResult(dic, slipText!);
        }
        catch (ProcessingException)
        {
            throw;
        }
        catch (Exception e)
        {
            // Other failures, such as a duplicate key in res.txt, become code int.MinValue with
            // reason Unknown, keeping the original as inner exception.
            throw new ProcessingException(int.MinValue, e.Message, processingExceptionReason: ProcessingExceptionReason.Unknown, innerException: e);
        }
        finally
        {
            Interlocked.Exchange(ref _isInProcess, 0);
        }
    }

    /// <summary>
    /// Splits each line at the first '=' only, so "Hash=ab=c" gives key Hash and value "ab=c"; a
    /// line without '=' gets an empty value. Keys are case-insensitive.
    /// </summary>
    private static IDictionary<string, string> ToKeyValue(IEnumerable<string> lines)
    {
        return lines
            .Select(line => new
            {
                line = line,
                splitted = line.Split('=')
            })
            .Select(e => new
            {
                key = e.splitted[0],
                value = string.Join("=", e.splitted.Skip(1))
            })
            .ToDictionary(e => e.key, e => e.value, StringComparer.OrdinalIgnoreCase);
    }

    public Task<TransactionResponse> CancelSell(string transactionId, int amount)
    {
        return Execute(new Arguments()
                .WithNotify()
                .WithAuth(Native.TransactionType.Cancel, amount, null)
                .WithTransactionId(transactionId),
            ToResponse);
    }

    public Task<TransactionResponse> CancelTransaction(string transactionId, int amount)
    {
        throw new ProcessingException("Universal transaction cancellation is not supported");
    }

    /// <summary>
    /// No tool call: returns the same ID with no slips.
    /// </summary>
    public Task<TransactionResponse> ConfirmSell(string transactionId, int amount)
    {
        return Task.FromResult(
                new TransactionResponse(
                    transactionId,
                    Array.Empty<string[]>()
                )
        );
    }

    /// <summary>
    /// Builds RRN;AuthCode and appends ;CardID when present, e.g. 123, 456 and 789 give
    /// "123;456;789". RRN and AuthCode must exist.
    /// </summary>
    private static TransactionResponse ToResponse(IDictionary<string, string> dic, string slip)
    {
        var transactionId = dic["RRN"] + ';' + dic["AuthCode"];
        if (dic.TryGetValue("CardID", out var cardId))
        {
            transactionId += ';' + cardId;
        }

        return new TransactionResponse(
            transactionId,
            new[]
            {
                new[] { slip }
            }
        );
    }

    public string GetTransactionId(ProcessingJournalRecord processingJournalRecord)
    {
        return processingJournalRecord.RRN + ";" + processingJournalRecord.AuthCode;
    }

    public Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount)
    {
        return Execute(new Arguments()
                .WithNotify()
                .WithAuth(Native.TransactionType.Refund, amount, null)
                .WithTransactionId(transactionId),
            ToResponse);
    }

    /// <summary>
    /// Result fields are ignored; the slip text is the only report entry.
    /// </summary>
    public Task<EncashmentResponse> Encashment()
    {
        return Execute(
            new Arguments().WithCloseDay(),
            (_, slip) => { return new EncashmentResponse(new[] { slip }, Array.Empty<TransactionDescription>()); }
        );
    }

    public Task<string[]> GetDetailedReport()
    {
        return GetReport();
    }

    public Task<IEnumerable<ProcessingJournalRecord>> GetJournal()
    {
        return Task.FromResult(Enumerable.Empty<ProcessingJournalRecord>());
    }

    public Task<string[]> GetReport()
    {
        return Execute(new Arguments().WithReport(), (_, slip) => new[] { slip });
    }

    public Task Login()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Purchase without hash. When IsSpasiboFirstCall accepts the result value, outLoyalityId
    /// becomes the loyalty card; Hash must always be present.
    /// </summary>
    public Task<PreAuthResult> PreAuth(int amount)
    {
        return Execute(
            new Arguments()
                .WithNotify()
                .WithAuth(Native.TransactionType.Purchase, amount, null),
            (dic, slip) =>
            {
                return new PreAuthResult
                {
                    Amount = amount,
                    LoyalityCard = CommandWrapper.IsSpasiboFirstCall(dic["result"]) ? dic["outLoyalityId"] : null,
                    Hash = dic["Hash"],
                    Response = ToResponse(dic, slip)
                };
            }
        );
    }

    public Task<TransactionResponse> Return(string transactionId, int amount)
    {
        return CurrentShiftReturn(transactionId, amount);
    }

    /// <summary>
    /// With no loyalty card and the same amount, the pre-auth purchase is reused: PreAuth(10000)
    /// then Sell(10000) runs nothing, while Sell(9000) starts a new Purchase with the pre-auth
    /// hash.
    /// </summary>
    public Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = null)
    {
        if (amount <= 0)
            throw new ArgumentException(nameof(amount));

        if (string.IsNullOrEmpty(preAuthResult.LoyalityCard) && preAuthResult.Amount == amount)
        {
            return Task.FromResult(preAuthResult.Response!);
        }

        return Execute(
            new Arguments()
                .WithNotify()
                .WithAuth(Native.TransactionType.Purchase, amount, preAuthResult.Hash),
            ToResponse
        );
    }
}

/*
 * Drives a card payment terminal by running the ConsoleTool executable, or in the DLL route by
 * calling the Arccom.dll exports, then reading the receipt and key=value output files that the run
 * leaves under ArcusPath. Every run first deletes those four files, so the ArcusResult built
 * afterwards sees only this run's values. ArcusResult merges the three parsed dictionaries and the
 * receipt text, and raises ProcessingException when the result code is nonzero. Operation numbers
 * come from ops.ini, loaded once into a static map shared by all instances, with a built-in
 * default for any pair the file lacks. Public methods take the console route while _useConsole is
 * set and run their blocking work through ExecuteAsync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sydatra.Hardware.Properties;
using Microsoft.Extensions.Options;

namespace Sydatra.Hardware.Processing
{
    public sealed partial class Arcus2ProcessingWorker : HardwareBase, IProcessingWorker
    {
        /// <summary>
        /// Fixed absolute locations; Login checks that the folder, the DLL and the console tool
        /// exist before any operation is attempted.
        /// </summary>
        private const string ArcusPath = @"c:\arcus2";
        private const string ArccomDll = ArcusPath + @"\dll\Arccom.dll";
        private const string ConsoleTool = @"C:\Arcus2\CommandLineTool\bin\CommandLineTool.exe";
        private const string OpsIni = @"C:\Arcus2\ini\ops.ini";
        /// <summary>
        /// Sent as the /c argument in console runs and as the currency value in SellDll.
        /// </summary>
        private const string CurrencyCode = "643";

        /// <summary>
        /// Written by the tool into ArcusPath; deleted before each run and parsed after it.
        /// </summary>
        private static readonly string CheckFile = Path.Combine(ArcusPath, "cheq.out");
        private static readonly string OutputExTxt = Path.Combine(ArcusPath, "output_ex.txt");
        private static readonly string OutputExDat = Path.Combine(ArcusPath, "output_ex.dat");
        private static readonly string OutputDat = Path.Combine(ArcusPath, "output.dat");

        /// <summary>
        /// While true, every public operation uses the console tool; when false, Sell switches to
        /// SellDll and the other operations throw NotImplementedException.
        /// </summary>
        private bool _useConsole = true;

        /// <summary>
        /// Built lazily by TryGetOpCode under _operationCodesSyncRoot and shared by all instances;
        /// it stays null until the first lookup. The key is an (operation class, operation id) pair
        /// and the value is the operation code.
        /// </summary>
        private static Dictionary<Tuple<int, int>, int> _operationCodes;
        private static readonly object _operationCodesSyncRoot = new object();

        /// <summary>
        /// Each access looks up the map; the third argument is the fallback, e.g. OperSell asks for
        /// (1,1) and yields 1 if ops.ini has no such pair.
        /// </summary>
        private int OperSell => TryGetOpCode(1, 1, 1);
        private int OperCancelLastTransaction => TryGetOpCode(2, 3, 2);
        private int OperReturn => TryGetOpCode(1, 11, 3);
        private int OperCancel => TryGetOpCode(1, 5, 4);
        private int OperOperationsReport => TryGetOpCode(2, 0, 7);
        private int OperCloseDay => TryGetOpCode(2, 1, 10);
        /// <summary>
        /// Fixed codes that are not looked up in ops.ini.
        /// </summary>
        private const int OperCashierMenu = 98;
        private const int OperAdminMenu = 99;
        private const int OperSessionTms = 100;

        /// <summary>
        /// Keys looked up in the parsed output files, where ParseFile makes lookups
        /// case-insensitive; Amount and Currency also serve as ITPosSet keys.
        /// </summary>
        private const string Rc = "rc";
        private const string Amount = "amount";
        private const string Currency = "currency";
        private const string Track2 = "track2";
        private const string OriginalAmount = "originalAmount";
        private const string TerminalId = "terminalID";
        private const string Rrn = "rrn";
        private const string AuthCode = "authCode";
        private const string PAN = "PAN";
        private const string Expiry = "Expiry";
        private const string CardType = "cardType";
        private const string Date = "date";
        private const string Time = "time";
        private const string ResponseCode = "responseCode";
        private const string TextMessage = "TEXT_MSG";
        private const string AID = "AID";
        private const string ApplicationLabel = "applicationLabel";
        private const string TVR = "TVR";

        [DllImport("Arccom.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateITPos();

        [DllImport("Arccom.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr DeleteITPos(IntPtr pClassNameObject);

        [DllImport("Arccom.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ITPosSet(IntPtr pClassNameObject, byte[] key, byte[] value, int len);

        /// <summary>
        /// Fills in len with -1 so callers supply only the key and value bytes.
        /// </summary>
        public static int ITPosSet(IntPtr pClassNameObject, byte[] key, byte[] value)
        {
            return ITPosSet(pClassNameObject, key, value, -1);
        }

        [DllImport("Arccom.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ITPosGet(IntPtr pClassNameObject, byte[] key, byte[] value, int len);

        [DllImport("Arccom.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ITPosGet(IntPtr pClassNameObject, string key, StringBuilder value, int len);

        /// <summary>
        /// Reads into a 1024-character buffer whose capacity is passed as the limit; the int
        /// returned by the export is discarded and only the buffer text is returned.
        /// </summary>
        private static string ItPosGet(IntPtr pClassNameObject, string key)
        {
            var value = new StringBuilder(1024);
            ITPosGet(pClassNameObject, key, value, value.Capacity);
            return value.ToString();
        }

        [DllImport("Arccom.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ITPosRun(IntPtr pClassNameObject, int cmd);

        /// <summary>
        /// Old output files are removed first so values from an earlier run cannot be read as this
        /// run's result. The ArcusResult is built even on failure so that this run's TEXT_MSG can
        /// become the exception message; here any nonzero return is reported as TerminalError, with
        /// no user-cancel mapping as in Assert.
        /// </summary>
        private static ArcusResult ITPosRunAndAssert(IntPtr pClassNameObject, int cmd)
        {
            CleanFiles(CheckFile, OutputDat, OutputExDat, OutputExTxt);

            var result = ITPosRun(pClassNameObject, cmd);
            var arcusResult = new ArcusResult(pClassNameObject, CheckFile, OutputDat, OutputExDat, OutputExTxt);

            if (result == 0) return arcusResult;

            throw new ProcessingException(arcusResult.GetValue(TextMessage), ProcessingExceptionReason.TerminalError);
        }

        /// <summary>
        /// Blocks until the tool exits and does not read its exit code; success is decided only by
        /// the rc value in the output files, checked by Assert. IntPtr.Zero is passed because no
        /// native object is involved.
        /// </summary>
        private static ArcusResult RunConsoleTool(string arguments)
        {
            CleanFiles(new[] { CheckFile, OutputDat, OutputExDat, OutputExTxt });

            var processStartInfo = new ProcessStartInfo();
            processStartInfo.FileName = ConsoleTool;
            processStartInfo.WorkingDirectory = Path.GetDirectoryName(ConsoleTool);
            processStartInfo.Arguments = arguments;
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            processStartInfo.CreateNoWindow = true;
            // Shell execution has to be off for CreateNoWindow to take effect.
            processStartInfo.UseShellExecute = false;
            using (var process = new Process { StartInfo = processStartInfo })
            {
                process.Start();
                process.WaitForExit();
            }

            var result = new ArcusResult(IntPtr.Zero, CheckFile, OutputDat, OutputExDat, OutputExTxt);
            result.Assert();

            return result;
        }

        /// <summary>
        /// Removes whitespace and double quotes so that a value cannot split into extra
        /// command-line arguments, e.g. `12 3"4` becomes `1234`; null stays null and is then
        /// written as nothing by string interpolation.
        /// </summary>
        private static string SanitizeArgument(string value)
        {
            return value == null ? null : new string(value.Where(c => !char.IsWhiteSpace(c) && c != '"').ToArray());
        }

        /// <summary>
        /// Files that are missing are skipped; a failing delete, such as on a locked file, throws
        /// to the caller before the run starts.
        /// </summary>
        private static void CleanFiles(params string[] files)
        {
            foreach (var file in files)
                if (File.Exists(file)) File.Delete(file);
        }

        /// <summary>
        /// Splits each line on '=' and drops empty pieces, so "text = a=b" gives key "text" and
        /// value "a=b" after rejoining and trimming. A line like "=abc" yields key "abc" with an
        /// empty value, and a line with no '=' becomes a key with an empty value. Blank lines
        /// produce no pieces and are dropped.
        /// </summary>
        private static Dictionary<string, string> ParseFile(string path)
        {
            return File
                .ReadAllLines(path, Windows1251.Encoding)
                .Select(x => x.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(b => b.Length > 0)
                .GroupBy(b => b[0].Trim())
                .ToDictionary(b => b.Key, b =>
                {
                    // When a key appears on several lines, the first one wins.
                    var data = b.First();

                    if (data.Length <= 1) return string.Empty;

                    return string.Join("=", data.Skip(1)).Trim();
                }, StringComparer.OrdinalIgnoreCase);
        }

        private partial class ArcusResult
        {
            /// <summary>
            /// One dictionary per output file; a missing file gives an empty dictionary, not null.
            /// </summary>
            private readonly Dictionary<string, string> _outputDat;
            private readonly Dictionary<string, string> _outputExDat;
            private readonly Dictionary<string, string> _outputExTxt;
            private readonly IntPtr _pArcus2;

            public ArcusResult(IntPtr pArcus2, string checkFile, string outputDatFile, string outputExDatFile, string outputExTxtFile)
            {
                // Receipt text, or an empty string when the run wrote no receipt file.
                Check = File.Exists(checkFile) ? File.ReadAllText(checkFile, Windows1251.Encoding) : string.Empty;
                _pArcus2 = pArcus2;
                _outputDat = File.Exists(outputDatFile) ? ParseFile(outputDatFile) : new Dictionary<string, string>();
                _outputExDat = File.Exists(outputExDatFile) ? ParseFile(outputExDatFile) : new Dictionary<string, string>();
                _outputExTxt = File.Exists(outputExTxtFile) ? ParseFile(outputExTxtFile) : new Dictionary<string, string>();
            }

            public string Check { get; }

            /// <summary>
            /// Searches output.dat, then output_ex.dat, then output_ex.txt, so GetValue returns the
            /// output.dat value when several files hold the key, and null when none does.
            /// </summary>
            private IEnumerable<string> GetValues(string key)
            {
                foreach (var dict in new[] { _outputDat, _outputExDat, _outputExTxt })
                {
                    if (dict.TryGetValue(key, out var value))
                        yield return value;
                }
            }

            public string GetValue(string key) => GetValues(key).FirstOrDefault();

            /// <summary>
            /// Result codes that Assert reports as a user cancellation rather than a terminal
            /// error.
            /// </summary>
            private static readonly HashSet<int> CancellationCodes = new HashSet<int> { 992, 212, 214 };

            /// <summary>
            /// Throws TerminalError when rc is missing, empty or not an integer; since ParseFile
            /// trims values, a line "rc = 5 " gives 5.
            /// </summary>
            public int GetResultCode()
            {
                var rc = GetValue(Rc);
                if (string.IsNullOrEmpty(rc))
                    throw new ProcessingException(Resources.Arcus2EmptyResutCode, ProcessingExceptionReason.TerminalError);

                if (!int.TryParse(rc, out var res))
                    throw new ProcessingException(string.Format(Resources.Arcus2UnableRoRecognizeResultCode0, rc), ProcessingExceptionReason.TerminalError);

                return res;
            }

            /// <summary>
            /// Code 0 passes silently. For example rc=992 with no TEXT_MSG throws with the
            /// cancellation resource text and reason UserCancel, while rc=998 throws with the
            /// bank-connection text and reason TerminalError.
            /// </summary>
            public void Assert()
            {
                var code = GetResultCode();
                if (code != 0)
                {
                    var text = GetTextMessage(code);
                    throw new ProcessingException(string.Format(Resources.Arcus2Error01, code, text), CancellationCodes.Contains(code) ? ProcessingExceptionReason.UserCancel : ProcessingExceptionReason.TerminalError);
                }
            }

            /// <summary>
            /// A TEXT_MSG written by the tool takes priority over the built-in messages chosen by
            /// code.
            /// </summary>
            private string GetTextMessage(int resultCode)
            {
                var message = GetValue(TextMessage);
                if (!string.IsNullOrEmpty(message))
                    return message;

                switch (resultCode)
                {
                    case 992:
                        return Resources.OperationCancelledEitherByCustomerOrByCashier;
                    case 998:
                        return Resources.BankConnectionProblemCallBankSupport;
                    case 999:
                        return Resources.NoPinPadConnectionCheckWiringAndSettings;
                    default:
                        return Resources.ErrorHasNoDescription;
                }
            }
        }

        /// <summary>
        /// On the first call it parses ops.ini lines of the form "code=class,id": lines starting
        /// with # after trimming are skipped, lines that do not split into exactly two parts are
        /// dropped, and commas beyond the second are ignored. For example "7=2,0" maps (2,0) to 7,
        /// and the first mapping wins on duplicates. A missing file gives an empty map, so every
        /// default applies. If reading throws, the field stays null and the next call tries again.
        /// </summary>
        private static int TryGetOpCode(int opClass, int opId, int defaultOpCode)
        {
            lock (_operationCodesSyncRoot)
            {
                if (_operationCodes == null)
                {
                    if (!File.Exists(OpsIni))
                        _operationCodes = new Dictionary<Tuple<int, int>, int>();
                    else
                        _operationCodes = File.ReadAllLines(OpsIni, Encoding.ASCII)
                            .Select(b => b.Trim())
                            .Where(b => !b.StartsWith("#"))
                            .Select(b => b.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                            .Where(b => b.Length == 2)
                            .Select(b =>
                            {
                                var ids = b[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                if (ids.Length < 2)
                                    return null;
                                if (!int.TryParse(b[0], out var opCode))
                                    return null;
                                if (!int.TryParse(ids[0], out var optClass))
                                    return null;
                                if (!int.TryParse(ids[1], out var optId))
                                    return null;

                                return new { iniOpCode = opCode, iniOpClass = optClass, iniOpId = optId };
                            })
                            .Where(b => b != null)
                            .GroupBy(b => Tuple.Create(b.iniOpClass, b.iniOpId))
                            .ToDictionary(b => b.Key, b => b.First().iniOpCode);
                }
            }

            // The lookup runs outside the lock; this code assigns the map only while it is null,
            // so it is not replaced afterwards.
            return _operationCodes.TryGetValue(Tuple.Create(opClass, opId), out var opCode) ? opCode : defaultOpCode;
        }

        /// <summary>
        /// Always hands IntPtr.Zero to the delegate as the native handle.
        /// </summary>
        private async Task<T> ExecuteAsync<T>(Func<IntPtr, Task<T>> func)
        {
            return await func(IntPtr.Zero);
        }

        /// <summary>
        /// Characters outside ASCII are encoded as '?'.
        /// </summary>
        private static byte[] GetBytes(string value)
        {
            return Encoding.ASCII.GetBytes(value);
        }

        private static string GetString(byte[] value)
        {
            return Encoding.ASCII.GetString(value);
        }

        /// <summary>
        /// Raises MessageChanged with only the message set; it does nothing when no handler is
        /// attached.
        /// </summary>
        private void OnStateNotificationEvent(string message)
        {
            MessageChanged?.Invoke(this, new MessageChangedEventArgs(null, message, null));
        }

        #region IProcessingWorker Members

        /// <summary>
        /// Capability flags read by callers; this worker has no journal, so GetJournal returns an
        /// empty list.
        /// </summary>
        public bool SupportsJournal => false;
        public bool SupportsSellEmergencyCancel => false;
        public bool SupportsUniversalCancel => true;
        public bool SupportUserCancelation => false;

        public event EventHandler<MessageChangedEventArgs> MessageChanged;

        /// <summary>
        /// Runs the cancel-last-transaction operation; transactionId and amount are not passed to
        /// the tool, so the terminal acts on its own last transaction.
        /// </summary>
        public Task<TransactionResponse> CancelSell(string transactionId, int amount)
        {
            if (!_useConsole)
                throw new NotImplementedException();

            return CancelSellConsole(transactionId, amount);
        }

        private Task<TransactionResponse> CancelSellConsole(string transactionId, int amount)
        {
            return ExecuteAsync(pos_obj =>
            {
                var result = RunConsoleTool($"/o{OperCancelLastTransaction}");
                var rrn = result.GetValue(Rrn);
                var receiptText = result.Check;
                // Wraps the receipt as one receipt with one part, or an empty array when no
                // receipt file was written.
                return Task.FromResult(new TransactionResponse(rrn, string.IsNullOrEmpty(receiptText) ? new string[0][] : new[] { new[] { receiptText } }));
            });
        }

        public Task<TransactionResponse> CancelTransaction(string transactionId, int amount)
        {
            if (!_useConsole)
                throw new NotImplementedException();

            return CancelTransactionConsole(transactionId, amount);
        }

        private Task<TransactionResponse> CancelTransactionConsole(string transactionId, int amount)
        {
            return ExecuteAsync(pos_obj =>
            {
                // The reference goes through SanitizeArgument because it comes from the caller and
                // becomes part of the command line.
                var result = RunConsoleTool($"/o{OperCancel} /a{amount} /c{CurrencyCode} /r{SanitizeArgument(transactionId)}");
                var rrn = result.GetValue(Rrn);
                var receiptText = result.Check;
                return Task.FromResult(new TransactionResponse(rrn, string.IsNullOrEmpty(receiptText) ? new string[0][] : new[] { new[] { receiptText } }));
            });
        }

        /// <summary>
        /// Makes no terminal call; it echoes the given id with no receipt.
        /// </summary>
        public Task<TransactionResponse> ConfirmSell(string transactionId, int amount)
        {
            return Task.FromResult(new TransactionResponse(transactionId, new string[0][]));
        }

        /// <summary>
        /// Same-shift returns use the same cancel operation as CancelTransaction.
        /// </summary>
        public Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount)
        {
            return CancelTransaction(transactionId, amount);
        }

        public Task<EncashmentResponse> Encashment()
        {
            if (!_useConsole)
                throw new NotImplementedException();

            return EncashmentConsole();
        }

        private Task<EncashmentResponse> EncashmentConsole()
        {
            return ExecuteAsync(pos_obj =>
            {
                // Runs the close-day operation; the response carries the receipt but no
                // transaction descriptions.
                var result = RunConsoleTool($"/o{OperCloseDay}");
                result.GetValue(Rrn);
                var receiptText = result.Check;

                return Task.FromResult(new EncashmentResponse(string.IsNullOrEmpty(receiptText) ? new string[0] : new[] { receiptText }, new TransactionDescription[0]));
            });
        }

        public Task<string[]> GetDetailedReport()
        {
            if (!_useConsole)
                throw new NotImplementedException();

            return GetDetailedReportConsole();
        }

        private Task<string[]> GetDetailedReportConsole()
        {
            return ExecuteAsync(pos_obj =>
            {
                var result = RunConsoleTool($"/o{OperOperationsReport}");

                var receiptText = result.Check;
                // Always returns one element, which is an empty string when no receipt file was
                // produced.
                return Task.FromResult(new[] { receiptText });
            });
        }

        public Task<IEnumerable<ProcessingJournalRecord>> GetJournal()
        {
            return Task.FromResult<IEnumerable<ProcessingJournalRecord>>(Enumerable.Empty<ProcessingJournalRecord>());
        }

        public string GetTransactionId(ProcessingJournalRecord processingJournalRecord)
        {
            // A record with no RRN gives an empty string rather than null.
            return processingJournalRecord.RRN ?? "";
        }

        public Task<string[]> GetReport()
        {
            return GetDetailedReport();
        }

        /// <summary>
        /// Only checks that files exist, in order, reporting the first one missing; it does not
        /// contact the terminal.
        /// </summary>
        public Task Login()
        {
            if (!Directory.Exists(ArcusPath)) throw new ProcessingException(string.Format(Resources.Arcus2FolderNotFoundAt0, ArcusPath));

            if (!File.Exists(ArccomDll)) throw new ProcessingException(string.Format(Resources.Arcus2LibraryNotFound0CheckIfArcusInstalledAndPathTo0AddedToThePATHEnvironmentVariable, ArccomDll));

            if (!File.Exists(ConsoleTool)) throw new ProcessingException(string.Format(Resources.Arcus2ConsoleToolNotFound0CheckIfArcusInstalledAt1, ConsoleTool, ArcusPath));

            return Task.CompletedTask;
        }

        public Task<PreAuthResult> PreAuth(int amount)
        {
            // No terminal call; the amount is echoed back for the following Sell.
            return Task.FromResult(new PreAuthResult { Amount = amount });
        }

        public Task<TransactionResponse> Return(string transactionId, int amount)
        {
            if (!_useConsole)
                throw new NotImplementedException();

            return ReturnConsole(transactionId, amount);
        }

        public Task<TransactionResponse> ReturnConsole(string transactionId, int amount)
        {
            return ExecuteAsync(pos_obj =>
            {
                // Return operation with currency, amount and the sanitized original reference.
                var result = RunConsoleTool($"/o{OperReturn} /c{CurrencyCode} /a{amount} /r{SanitizeArgument(transactionId)}");

                var rrn = result.GetValue(Rrn);
                var receiptText = result.Check;
                return Task.FromResult(new TransactionResponse(rrn, string.IsNullOrEmpty(receiptText) ? new string[0][] : new[] { new[] { receiptText } }));
            });
        }

        public Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = default)
        {
            if (!_useConsole)
                return SellDll(amount, preAuthResult);

            return SellConsole(amount, preAuthResult);
        }

        public Task<TransactionResponse> SellConsole(int amount, PreAuthResult preAuthResult)
        {
            return ExecuteAsync(pos_obj =>
            {
                // Sale with currency and amount only; the pre-auth result is not used in the
                // command line.
                var result = RunConsoleTool($"/o{OperSell} /c{CurrencyCode} /a{amount}");

                var rrn = result.GetValue(Rrn);
                var receiptText = result.Check;
                return Task.FromResult(new TransactionResponse(rrn, string.IsNullOrEmpty(receiptText) ? new string[0][] : new[] { new[] { receiptText } }));
            });
        }

        /// <summary>
        /// Sets amount and currency as ASCII key/value pairs on the handle that ExecuteAsync
        /// supplies, then runs the sale; a nonzero return from ITPosRun throws inside
        /// ITPosRunAndAssert.
        /// </summary>
        public Task<TransactionResponse> SellDll(int amount, PreAuthResult preAuthResult)
        {
            return ExecuteAsync(pos_obj =>
            {
                ITPosSet(pos_obj, GetBytes(Amount), GetBytes(amount.ToString()));
                ITPosSet(pos_obj, GetBytes(Currency), GetBytes(CurrencyCode));

                var arcusResult = ITPosRunAndAssert(pos_obj, OperSell);

                var rrn = arcusResult.GetValue(Rrn);
                var receiptText = arcusResult.Check;
                return Task.FromResult(new TransactionResponse(rrn, string.IsNullOrEmpty(receiptText) ? new string[0][] : new[] { new[] { receiptText } }));
            });
        }

        #endregion
    }
}

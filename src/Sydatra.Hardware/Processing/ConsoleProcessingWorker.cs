/*
 * Runs card-processing operations in a separate console tool and talks to it through JSON files in
 * the exchange directory. Each public operation builds an OperationData request and passes it to
 * Execute, which moves the work to a thread-pool task. ExecuteInternal writes in.json and launches
 * the tool with the operation and file paths on its command line. It then waits for one of
 * out.json, ex.json or pex.json to appear and turns that file into a result or a thrown exception.
 * A static flag shared by every instance lets only one such call run at a time in the process.
 * Capability queries and GetTransactionId are answered instead by a freshly created in-process
 * worker for the configured processing type.
 */
using Sydatra.Hardware.Properties;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Processing
{
    public sealed class ConsoleProcessingWorker : HardwareBase, IProcessingWorker
    {
        /// <summary>
        /// Selects both the tool's --processing argument and the in-process worker that
        /// CreateWorker builds.
        /// </summary>
        private readonly ProcessingType _processing;
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Resolved to an absolute path once in the constructor, so a relative tool path is
        /// interpreted against the current directory at construction time, not at launch.
        /// </summary>
        private readonly string _toolPath;
        private readonly string _exchangePath;
        /// <summary>
        /// File name without extension, compared against running process names to detect a tool
        /// instance that is still working.
        /// </summary>
        private readonly string _processName;
        /// <summary>
        /// Static, so it is shared by all instances: 1 while some ExecuteInternal call is running,
        /// 0 otherwise, always set and cleared through Interlocked.Exchange.
        /// </summary>
        private static volatile int _isInProcess;
        /// <summary>
        /// Создаёт экземпляр <see cref="ConsoleProcessingWorker"/>.
        /// </summary>
        /// <param name="toolPath">Путь к приложению, выполняющему операции с процессингом.</param>
        /// <param name="exchangePath">
        /// Путь к директории, в которой создаются файлы-сообщения для передачи данных приложению,
        /// работающему с процессингом.
        /// </param>
        /// <param name="processing">Тип процессинга.</param>
        public ConsoleProcessingWorker(string toolPath, string exchangePath, ProcessingType processing,
            ILoggerFactory loggerFactory)
        {
            _processing = processing;
            _loggerFactory = loggerFactory;
            _toolPath = Path.GetFullPath(toolPath);
            _exchangePath = exchangePath;
            _processName = Path.GetFileNameWithoutExtension(toolPath);
        }

        /// <summary>
        /// Builds a new worker on every call and caches nothing. For SbPilot the tool's directory
        /// and the exchange path are passed on; an unlisted type throws NotSupportedException
        /// carrying both the type's name and its numeric value.
        /// </summary>
        private IProcessingWorker CreateWorker()
        {
            switch (_processing)
            {
                case ProcessingType.UCS:
                    return new UcsProcessingWorker(_loggerFactory);
                case ProcessingType.Sberbank:
                    return new SberbankProcessingWorker(_loggerFactory);
                case ProcessingType.Virtual:
                    return new VirtualProcessingWorker();
                case ProcessingType.Arcus:
                    return new Arcus2ProcessingWorker();
                case ProcessingType.SbPilot:
                    return new SbPilotCallerProcessingWorker(null, Path.GetDirectoryName(_toolPath), _exchangePath);
                default:
                    throw new NotSupportedException(string.Format(Resources.ConsoleProcessingWorker_CreateWorker_01IsNotSupported, _processing, (int)_processing));
            }
        }

        /// <summary>
        /// Runs the blocking file exchange on the thread pool so callers get a Task; exceptions
        /// from ExecuteInternal surface when the task is awaited.
        /// </summary>
        private Task<R> Execute<T, R>(Console.ProcessingOperation operation, T arguments)
        {
            return Task.Run(() => ExecuteInternal<T, R>(operation, arguments));
        }

        /// <summary>
        /// T is serialized to in.json and R is deserialized from out.json; pex.json and ex.json
        /// carry failures and take priority over out.json when the result is read.
        /// </summary>
        private R ExecuteInternal<T, R>(Console.ProcessingOperation operation, T arguments)
        {
            var inFile = Path.Combine(_exchangePath, "in.json");
            var outFile = Path.Combine(_exchangePath, "out.json");
            var exceptionFile = Path.Combine(_exchangePath, "ex.json");
            var processingExceptionFile = Path.Combine(_exchangePath, "pex.json");
            // Acquires the shared busy flag; if it was already 1, another call is running and this
            // one fails at once. This throw sits outside the try, so the finally that resets the
            // flag does not run for a call that never acquired it.
            if (Interlocked.Exchange(ref _isInProcess, 1) != 0)
            {
                throw new ProcessingException(Resources.ExecuteInternal_ConsoleProcessingWorkerIsBusy);
            }
            try
            {
                // A tool process with the same name that has not exited blocks the call; it gets
                // one 2-second grace period before the call gives up as busy.
                if (Process.GetProcessesByName(_processName).Any(b => !b.HasExited))
                {
                    Thread.Sleep(2000);
                    if (Process.GetProcessesByName(_processName).Any(b => !b.HasExited))
                    {
                        throw new ProcessingException(Resources.ExecuteInternal_ConsoleProcessingWorkerIsBusy);
                    }
                }
                // Result files from a previous run are deleted first, otherwise the completion
                // check below could see an old out.json or error file and finish at once with a
                // stale result.
                CleanFiles(inFile, outFile, exceptionFile, processingExceptionFile);
                
                var requestAsJson = JsonConvert.SerializeObject(arguments);
                File.WriteAllText(inFile, requestAsJson);
                // Paths are quoted so directories with spaces survive; the processing type and the
                // operation are passed by enum name.
                var workerArguments = $"--processing {_processing} --operation {operation} --data \"{inFile}\" --output \"{outFile}\"";
                // The tool counts as done as soon as any of the three result files exists, even
                // before its process exits.
                Func<bool> isTaskCompleted =() => File.Exists(processingExceptionFile) 
                    || File.Exists(exceptionFile)
                    || File.Exists(outFile);
                // When RunAndWaitInLoggedSession returns false, the tool is started directly as a
                // hidden child process with the exchange directory as its working directory.
                if (!ApplicationRunner.RunAndWaitInLoggedSession($"\"{_toolPath}\" {workerArguments}", isTaskCompleted))
                {
                    var processInfo = new ProcessStartInfo
                    {
                        FileName = _toolPath,
                        WorkingDirectory = _exchangePath,
                        Arguments = workerArguments,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                        UseShellExecute = false
                    };
                    using (var process = new Process())
                    {
                        process.StartInfo = processInfo;
                        if (!process.Start())
                        {
                            throw new ProcessingException(string.Format(Resources.ConsoleProcessingWorker_ExecuteInternal_FailedToStart01, _toolPath, workerArguments));
                        }
                        // The first wait is 45 seconds and every later one 10 seconds. A timed-out
                        // wait with a result file already present kills the tool and stops
                        // waiting; if Kill fails, waiting stops as well.
                        int timeout = 45000;
                        while (!process.WaitForExit(timeout))
                        {
                            if (isTaskCompleted())
                            {
                                try
                                {
                                    process.Kill();
                                    process.WaitForExit();
                                    break;
                                }
                                catch
                                {
                                    break;
                                }
                            }
                            timeout = 10000;
                        }
                        // A nonzero exit code counts as an error only when the tool left no result
                        // file; otherwise the file decides the outcome below, so a killed process
                        // that wrote output is not reported as failed.
                        if (process.ExitCode != 0 && !File.Exists(processingExceptionFile)
                            && !File.Exists(exceptionFile) && !File.Exists(outFile))
                        {
                            throw new ProcessingException(string.Format(Resources.ConsoleProcessingWorker_ExecuteInternal_ConsoleToolExitWithUnexpectedCode0, process.ExitCode));
                        }
                    }
                }
                // Error files are checked before out.json, so a run that wrote both reports the
                // error.
                if (File.Exists(processingExceptionFile))
                {
                    // The tool's ProcessingException is rebuilt from JSON and thrown; it passes
                    // through the ProcessingException catch unchanged.
                    throw JsonConvert.DeserializeObject<ProcessingException>(File.ReadAllText(processingExceptionFile));
                }
                if (File.Exists(exceptionFile))
                {
                    // Any other failure is read back as a plain Exception; the general catch below
                    // wraps it.
                    throw JsonConvert.DeserializeObject<Exception>(File.ReadAllText(exceptionFile));
                }
                if (!File.Exists(outFile))
                {
                    throw new ProcessingException(Resources.ConsoleProcessingWorker_ExecuteInternal_ConsoleToolFinishedWithoutAnyResult);
                }
                var resultAsJson = File.ReadAllText(outFile);
                return JsonConvert.DeserializeObject<R>(resultAsJson);
            }
            catch (ProcessingException)
            {
                // ProcessingException, whether raised here or read from pex.json, is rethrown
                // as-is; every other exception becomes a ProcessingException with code
                // int.MinValue, reason Unknown and the original as inner exception.
                throw;
            }
            catch (Exception e)
            {
                throw new ProcessingException(int.MinValue, e.Message, ProcessingExceptionReason.Unknown, e);
            }
            finally
            {
                // Runs on every path out of the try, releasing the flag this call acquired so the
                // next call can start.
                Interlocked.Exchange(ref _isInProcess, 0);
            }
        }

        /// <summary>
        /// Deletes each listed file that exists and skips missing ones; a file that exists but
        /// cannot be deleted throws.
        /// </summary>
        internal static void CleanFiles(params string[] files)
        {
            foreach (var file in files)
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
        }

        /// <inheritdoc/>
        public bool SupportsJournal => CreateWorker().SupportsJournal;

        /// <inheritdoc/>
        public bool SupportsSellEmergencyCancel => CreateWorker().SupportsSellEmergencyCancel;

        /// <inheritdoc/>
        public bool SupportsUniversalCancel => CreateWorker().SupportsUniversalCancel;

        /// <inheritdoc/>
        public bool SupportUserCancelation => false;

        /// <inheritdoc/>
        public event EventHandler<MessageChangedEventArgs>? MessageChanged;

        /// <inheritdoc/>
        public Task<TransactionResponse> CancelSell(string transactionId, int amount)
        {
            // Every operation method sends the same OperationData shape; fields an operation does
            // not use are set to 0 or null.
            return Execute<Console.OperationData, TransactionResponse>(Console.ProcessingOperation.CancelSell,
                new Console.OperationData { Amount = amount, TransactionId = transactionId, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<TransactionResponse> CancelTransaction(string transactionId, int amount)
        {
            return Execute<Console.OperationData, TransactionResponse>(Console.ProcessingOperation.CancelTransaction,
                new Console.OperationData { Amount = amount, TransactionId = transactionId, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<TransactionResponse> ConfirmSell(string transactionId, int amount)
        {
            return Execute<Console.OperationData, TransactionResponse>(Console.ProcessingOperation.ConfirmSell,
                new Console.OperationData { Amount = amount, TransactionId = transactionId, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount)
        {
            return Execute<Console.OperationData, TransactionResponse>(Console.ProcessingOperation.CurrentShiftReturn,
                new Console.OperationData { Amount = amount, TransactionId = transactionId, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<EncashmentResponse> Encashment()
        {
            return Execute<Console.OperationData, EncashmentResponse>(Console.ProcessingOperation.Encashment,
                new Console.OperationData { Amount = 0, TransactionId = null, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<string[]> GetDetailedReport()
        {
            return Execute<Console.OperationData, string[]>(Console.ProcessingOperation.GetDetailedReport,
                new Console.OperationData { Amount = 0, TransactionId = null, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<IEnumerable<ProcessingJournalRecord>> GetJournal()
        {
            return Execute<Console.OperationData, IEnumerable<ProcessingJournalRecord>>(Console.ProcessingOperation.GetJournal,
                new Console.OperationData { Amount = 0, TransactionId = null, PreAuth = null });
        }

        /// <inheritdoc/>
        public string GetTransactionId(ProcessingJournalRecord processingJournalRecord)
        {
            // Answered locally by the in-process worker for the configured type, without launching
            // the console tool.
            return CreateWorker().GetTransactionId(processingJournalRecord);
        }

        /// <inheritdoc/>
        public Task<string[]> GetReport()
        {
            return Execute<Console.OperationData, string[]>(Console.ProcessingOperation.GetReport,
                new Console.OperationData { Amount = 0, TransactionId = null, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task Login()
        {
            // The tool's reply is read as EncashmentResponse but exposed only as a plain Task, so
            // callers see only completion or the thrown ProcessingException.
            return Execute<Console.OperationData, EncashmentResponse>(Console.ProcessingOperation.Login,
                new Console.OperationData { Amount = 0, TransactionId = null, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<PreAuthResult> PreAuth(int amount)
        {
            return Execute<Console.OperationData, PreAuthResult>(Console.ProcessingOperation.PreAuth,
                new Console.OperationData { Amount = amount, TransactionId = null, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<TransactionResponse> Return(string transactionId, int amount)
        {
            return Execute<Console.OperationData, TransactionResponse>(Console.ProcessingOperation.Return,
                new Console.OperationData { Amount = amount, TransactionId = transactionId, PreAuth = null });
        }

        /// <inheritdoc/>
        public Task<TransactionResponse> Sell(int amount, PreAuthResult? preAuthResult, CancellationToken? token = null)
        {
            // The pre-authorization result, if any, is serialized into the request alongside the
            // amount.
            return Execute<Console.OperationData, TransactionResponse>(Console.ProcessingOperation.Sell,
                new Console.OperationData { Amount = amount, TransactionId = null, PreAuth = preAuthResult });
        }
    }
}

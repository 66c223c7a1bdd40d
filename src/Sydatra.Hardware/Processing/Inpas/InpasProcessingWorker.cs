/*
 * Drives an INPAS terminal through its command-line caller, inpas_caller.exe in the application's
 * folder. Each operation is one run with the switches ConsoleParameters builds (-o takes the
 * OperationType code, -l the user command for reports). The caller prints the answer's fields as
 * "<SaPacket code>=<value>" lines, one ReceiptData line per receipt line; Status 1 means approved.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Sydatra.Hardware.Processing.Inpas.Enums;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Processing.Inpas {
  /// <summary>
  /// Every operation is a separate run of the caller program. The worker keeps no state between
  /// runs apart from its logger.
  /// </summary>
  public sealed class InpasProcessingWorker : HardwareBase, IProcessingWorker {
    /// <summary>
    /// Looked up in the application's base directory, not in the working directory.
    /// </summary>
    private const string CallerName = "inpas_caller.exe";
    /// <summary>
    /// Compared as an exact string with the Status value read from the caller's output.
    /// </summary>
    private const string Approved = "1";
    private readonly ILogger _logger;

    public InpasProcessingWorker(ILoggerFactory loggerFactory) {
      _logger = loggerFactory.CreateLogger(GetType());
    }

    public event EventHandler<MessageChangedEventArgs>? MessageChanged;

    public bool SupportsJournal => false;
    public bool SupportsSellEmergencyCancel => false;
    public bool SupportsUniversalCancel => true;
    public bool SupportUserCancelation => false;

    /// <summary>
    /// Throws ProcessingException when the connection check is not approved.
    /// </summary>
    public Task Login() => Execute(OperationType.CheckConnection);

    /// <summary>
    /// No terminal call is made; the amount is echoed back. Sell ignores this result and the token.
    /// </summary>
    public Task<PreAuthResult> PreAuth(int amount) => Task.FromResult(new PreAuthResult { Amount = amount });

    public async Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = null) =>
      ToResponse(await Execute(OperationType.Sell, amount));

    public async Task<TransactionResponse> CancelSell(string transactionId, int amount) =>
      ToResponse(await Execute(OperationType.CancelSell, amount, transactionId));

    /// <summary>
    /// Nothing is sent to the terminal; the id comes back with no slips.
    /// </summary>
    public Task<TransactionResponse> ConfirmSell(string transactionId, int amount) =>
      Task.FromResult(new TransactionResponse(transactionId, Array.Empty<string[]>()));

    public async Task<TransactionResponse> Return(string transactionId, int amount) =>
      ToResponse(await Execute(OperationType.Refund, amount, transactionId));

    /// <summary>
    /// Both this and CurrentShiftReturn run a cancel-sell with the given reference number.
    /// </summary>
    public Task<TransactionResponse> CancelTransaction(string transactionId, int amount) => CancelSell(transactionId, amount);

    public Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount) => CancelSell(transactionId, amount);

    public async Task<EncashmentResponse> Encashment() {
      var answer = await Execute(OperationType.CloseSession);
      // A missing field or a non-integer value counts as 0.
      int Value(SaPacket field) => answer.TryGetValue(field, out var v) && int.TryParse(v, out var n) ? n : 0;
      return new EncashmentResponse(Receipt(answer), new[] {
        new TransactionDescription(Resources.Sale, Value(SaPacket.DebitCount), Value(SaPacket.DebitAmount)),
        new TransactionDescription(Resources.Credit, Value(SaPacket.CreditCount), Value(SaPacket.CreditAmount))
      });
    }

    /// <summary>
    /// Only the receipt lines of the answer are returned.
    /// </summary>
    public async Task<string[]> GetReport() => Receipt(await Execute(OperationType.UserCommand, command: UserCommandType.ShortReport));

    public async Task<string[]> GetDetailedReport() => Receipt(await Execute(OperationType.UserCommand, command: UserCommandType.DetailReport));

    public Task<IEnumerable<ProcessingJournalRecord>> GetJournal() => Task.FromResult(Enumerable.Empty<ProcessingJournalRecord>());

    /// <summary>
    /// A null RRN gives an empty id.
    /// </summary>
    public string GetTransactionId(ProcessingJournalRecord processingJournalRecord) => processingJournalRecord.RRN ?? "";

    /// <summary>
    /// The transaction id is the reference number, or "" if the answer has none. The receipt
    /// becomes a single slip.
    /// </summary>
    private static TransactionResponse ToResponse(IDictionary<SaPacket, string> answer) =>
      new TransactionResponse(answer.TryGetValue(SaPacket.ReferenceNumber, out var rrn) ? rrn : "", new[] { Receipt(answer) });

    /// <summary>
    /// Splits the value that ExecuteInternal joined with '\n' back into lines. With no receipt
    /// field the result is an empty array.
    /// </summary>
    private static string[] Receipt(IDictionary<SaPacket, string> answer) =>
      answer.TryGetValue(SaPacket.ReceiptData, out var receipt) ? receipt.Split('\n') : Array.Empty<string>();

    /// <summary>
    /// An amount of 0 or less leaves Amount null. Only the part of rrn before the first ';' is
    /// passed, so an id such as "123456789012;ABC123", the form CommandWrapper.ToResponse builds,
    /// becomes "123456789012". Enum values are passed as decimal byte codes.
    /// </summary>
    private Task<IDictionary<SaPacket, string>> Execute(OperationType operation, int amount = 0, string? rrn = null, UserCommandType? command = null) {
      var parameters = new ConsoleParameters {
        OperationType = ((byte)operation).ToString(),
        Amount = amount > 0 ? amount.ToString() : null,
        RRN = rrn?.Split(';')[0],
        FirstCommandMode = command.HasValue ? ((byte)command.Value).ToString() : null
      };
      // Task.Run moves the blocking process run and output reading onto the thread pool.
      return Task.Run(() => ExecuteInternal(parameters.ToString()));
    }

    private IDictionary<SaPacket, string> ExecuteInternal(string args) {
      var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CallerName);
      // Throws before any process starts if the caller is missing.
      if (!File.Exists(path))
        throw new ProcessingException(string.Format(Resources.FileNotFound0, path));
      _logger.LogInformation("{0} {1}", path, args);
      var answer = new Dictionary<SaPacket, string>();
      using (var process = new Process()) {
        // UseShellExecute must be false for output redirection. The output is decoded as
        // Windows-1251.
        process.StartInfo = new ProcessStartInfo {
          FileName = path, Arguments = args, WorkingDirectory = Path.GetDirectoryName(path),
          CreateNoWindow = true, UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Windows1251.Encoding
        };
        if (!process.Start())
          throw new ProcessingException(string.Format(Resources.ConsoleProcessingWorker_ExecuteInternal_FailedToStart01, path, args));
        string? line;
        // Reads until the caller closes its output, so a caller that never exits blocks this loop.
        while ((line = process.StandardOutput.ReadLine()) != null) {
          _logger.LogDebug(line);
          var eq = line.IndexOf('=');
          // Lines with no key before '=' or a key that is not a byte, such as "abc=1" or "300=x",
          // are skipped. The value is everything after the first '=', so it may itself contain
          // '='. A repeated code is joined: "<code>=A" then "<code>=B" gives "A\nB".
          if (eq > 0 && byte.TryParse(line.Substring(0, eq), out var code))
            answer[(SaPacket)code] = answer.TryGetValue((SaPacket)code, out var prev) ? prev + "\n" + line.Substring(eq + 1) : line.Substring(eq + 1);
        }
        // Waits for the exit after the output ends, so ExitCode is set for the message below.
        process.WaitForExit();
        // Without a Status line the answer cannot be judged. The exception reports the exit code
        // instead.
        if (!answer.TryGetValue(SaPacket.Status, out var status))
          throw new ProcessingException(string.Format(Resources.ConsoleProcessingWorker_ExecuteInternal_ConsoleToolExitWithUnexpectedCode0, process.ExitCode));
        if (status != Approved) {
          answer.TryGetValue(SaPacket.TextResponse, out var text);
          // The host response code becomes the error code, or 0 when it is missing or not an
          // integer.
          int.TryParse(answer.TryGetValue(SaPacket.ResponseCodeHost, out var rc) ? rc : null, out var errorCode);
          throw new ProcessingException(errorCode, string.IsNullOrEmpty(text) ? Resources.ErrorHasNoDescription : text, ProcessingExceptionReason.TerminalError);
        }
      }
      // Returned only when Status is approved.
      return answer;
    }
  }
}

/*
 * Drives a card terminal through a native library. Each public operation builds a fixed-format
 * text command from a two-character code and the current terminal id, runs it on a worker thread
 * and passes the collected reply parts to ResponseParser. SendCommandInternal encodes the command
 * in Windows-1251 and calls eftp_do once with it. It then calls eftp_do repeatedly with no input
 * to pull further parts, checking each part for status messages, a transaction result and a
 * required pause. That pause is kept in _nextQuery and enforced by blocking before the next
 * command. A RetryException makes SendCommand log in again and resend once, and Login refreshes
 * the _terminalId that every later command embeds.
 */
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;

namespace Sydatra.Hardware.Processing {
  public class UcsProcessingWorker : HardwareBase, IProcessingWorker {
    /// <summary>
    /// Size in bytes of both native buffers; every reply part is read as exactly this many bytes.
    /// </summary>
    private const int BufferLength = 320;
    private readonly unsafe void* _eftp;
    private readonly IntPtr _path;
    private readonly ResponseParser _parser;

    /// <summary>
    /// Starts as ten zeros and is replaced by the id the terminal returns at login, so commands
    /// sent before a login carry this default.
    /// </summary>
    private string _terminalId = "0000000000";
    /// <summary>
    /// Earliest moment the next command may be sent, or null when no pause is pending; set by the
    /// reply and command checks and consumed by WaitForNextQuery.
    /// </summary>
    private DateTime? _nextQuery;
    private readonly ILogger _logger;
    private bool _disposed;
            

    public unsafe UcsProcessingWorker(ILoggerFactory loggerFactory) {
      _logger = loggerFactory.CreateLogger(GetType());
      _parser = new ResponseParser(_logger);
      
      // The trailing '\0' makes the copied bytes a C string, which matters because memory from
      // AllocHGlobal is not zeroed.
      var path = "some.sfg\0";
      var pathBytes = System.Text.Encoding.ASCII.GetBytes(path);
      
      _path = Marshal.AllocHGlobal(512);
      Marshal.Copy(pathBytes, 0, _path, pathBytes.Length);

      // This handle is passed to every eftp_do call and released in Dispose.
      _eftp = eftp_create(_path.ToPointer());
    }
    
    #region Communicating with EFTPOS module


    /// <summary>
    /// Thrown when a reply part begins with "51"; SendCommand catches exactly this type to log in
    /// again and repeat the command.
    /// </summary>
    private class RetryException : ProcessingException {
      public RetryException() : base(Properties.Resources.LoginFailed, ProcessingExceptionReason.Unknown) { }
    }

    public event EventHandler<MessageChangedEventArgs> MessageChanged;

    public async Task Login() {
      await Task.Run(async () => {
        _logger.LogInformation("Login");
        IEnumerable<string> result;
        try {
          // With the default id the command is "30" + "0000000000" + "011" plus a terminating
          // zero; a ProcessingException on the first attempt leads to one more attempt, and a
          // second failure propagates.
          result = SendCommandInternal($"30{_terminalId}011\0");
        }
        catch (ProcessingException) {
          result = SendCommandInternal($"30{_terminalId}011\0");
        }
        LoginResponse response = _parser.ParseLoginResponse(result.ElementAt(0));

        // The id is stored before the status checks, so even a login that then fails leaves later
        // commands using the id the terminal reported.
        _terminalId = response.TerminalId;
        // Status 1 makes login also run Encashment before returning; status 2 fails the login
        // after the id is stored.
        if (response.StatusCode == '1') {
          await Encashment();
        }

        if (response.StatusCode == '2') {
          throw new ProcessingException(Properties.Resources.PaperEnded, ProcessingExceptionReason.Unknown);
        }

        return Task.CompletedTask;
      });
    }

    public async Task<EncashmentResponse> Encashment() {
      return await Task.Run(async () => {
        _logger.LogInformation("Encashment");
        string command = $"21{_terminalId}00\0";
        var response = await SendCommand(command);
        return _parser.ParseEncashmentResponse(response);
      });
    }

    public async Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = null) {

      return await Task.Run(async () => {
        _logger.LogInformation("{0}", amount);
        // The amount is sent in minor units as twelve zero-padded digits, so 1500 gives "10" + id
        // + "0C000000001500" and a zero terminator.
        string command = $"10{_terminalId}0C" + amount.ToString("d12") + "\0";
        var response = await SendCommand(command);
        return ParseTransactionResponse(response);
      });
    }

    public async Task<TransactionResponse> CancelSell(string transactionId, int amount) {
      return await Task.Run(async () => {
        _logger.LogInformation(transactionId);
        // Only the part before the first ';' is sent, so "000123;abc" yields "000123"; an id
        // without ';' is used whole.
        var terminalTransactionNumber = transactionId.Split(';')[0] ;
        
        var terminator = "\0";
        var command = $"1A{_terminalId}18{terminalTransactionNumber}{amount.ToString("d12")}" + terminator;
        var response = await SendCommand(command);
        return ParseTransactionResponse(response);
      });
    }

    public async Task<TransactionResponse> Return(string transactionId, int amountInKopek) {
      return await Task.Run(async () => {
        _logger.LogInformation("{0}", amountInKopek);
        var amountString = amountInKopek.ToString("D12");
        string command = $"14{_terminalId}0C{amountString}\0";
        var response = await SendCommand(command);
        return ParseTransactionResponse(response);
      });
    }

    public async Task<TransactionResponse> CurrentShiftReturn(string transactionId, int originalTransactionAmountInKopeck) {
      return await Task.Run(async () => {
        _logger.LogInformation("{0}, sum: {1}", transactionId, originalTransactionAmountInKopeck);
        var amountString = originalTransactionAmountInKopeck.ToString("D12");
        var terminalTransactionId = transactionId.Split(';')[0];
        // Built exactly like the CancelSell command, so a current-shift return and a cancellation
        // send identical commands.
        string command = $"1A{_terminalId}18{terminalTransactionId}{amountString}\0";
        var response = await SendCommand(command);
        return ParseTransactionResponse(response);
      });
    }


    public async Task<string[]> GetReport() {
      return await Task.Run(async () => {
        _logger.LogInformation("GetReport");
        // Codes 012 and 013 select the two report variants, and both replies go through
        // ParseTransactionCheck.
        string command = $"25{_terminalId}012\0";
        var response = await SendCommand(command);
        return _parser.ParseTransactionCheck(response);
      });
    }

    public async Task<string[]> GetDetailedReport() {
      return await Task.Run(async () => {
        _logger.LogInformation("GetDetailedReport");
        string command = $"25{_terminalId}013\0";
        var response = await SendCommand(command);
        return _parser.ParseTransactionCheck(response);
      });
    }
    #endregion Communicating with EFTPOS module
          
    #region Destructing
    protected override unsafe void Dispose(bool disposing) {
      // The flag makes repeated Dispose calls return early, so the native handle is destroyed at
      // most once.
      if (_disposed)
        return;
      _disposed = true;
      base.Dispose(disposing);
      _logger.LogInformation("Closing...");
      eftp_destroy(_eftp);
      Marshal.FreeHGlobal(_path);
    }
    #endregion Destructing

    #region IProcessingWorker

    public Task<PreAuthResult> PreAuth(int amount) {
      // No terminal call is made; the amount is only echoed back for the later Sell.
      return Task.FromResult(new PreAuthResult() { Amount = amount });
    }

    protected virtual void OnStateNotificationEvent(string messge) {
      _logger.LogDebug(messge);
      MessageChanged?.Invoke(this, new MessageChangedEventArgs(null, messge, null));
    }
    #endregion
    
    #region Utilites
    private void SetNextQuery(int milliseconds) {
      _nextQuery = DateTime.Now.AddMilliseconds(milliseconds);
    }

    /// <summary>
    /// Blocks the calling thread for the rest of the pause and tells the user it is waiting. It
    /// then clears the pause, so each pause applies to one command only. For example, after a "60"
    /// reply at time T, a command issued at T+4 s waits about 6000 ms.
    /// </summary>
    private void WaitForNextQuery() {
      if (_nextQuery == null)
        return;

      double diff = (_nextQuery.Value - DateTime.Now).TotalMilliseconds;

      if (diff > 0) {
        _logger.LogDebug("Waiting for {0} ms", diff);
        OnStateNotificationEvent(Properties.Resources.UcsProcessingWorker_WaitForNextQuery_Waiting_for_terminal_ready);
        Task.Delay((int)diff).Wait();
      }

      _nextQuery = null;
    }

    /// <summary>
    /// The exchange itself runs synchronously. Only a RetryException triggers recovery, which is a
    /// Login followed by one repeat of the same command; every other exception reaches the caller.
    /// </summary>
    private async Task<IEnumerable<string>> SendCommand(string command) {
      try {
        return SendCommandInternal(command);
      } catch (RetryException) {
        await Login();
        return SendCommandInternal(command);
      }
    }

    /// <summary>
    /// An all-zero block copied over the output buffer before each native call, so a shorter part
    /// never carries bytes left from the previous one.
    /// </summary>
    private static readonly byte[] Zero = new byte[BufferLength];

    private IEnumerable<string> SendCommandInternal(string command) {
      _logger.LogDebug(command);

      // Honours any pause left by the previous exchange before the terminal is addressed.
      WaitForNextQuery();
      var encoding = Windows1251.Encoding;
      var inputMessage = encoding.GetBytes(command);

      var outputMessage = new byte[BufferLength];

      var inputPtr = Marshal.AllocHGlobal(BufferLength);
      var outputPtr = Marshal.AllocHGlobal(BufferLength);

      List<string> result = new List<string>();
      bool transactionSucceed = false;

      try {
        Marshal.Copy(inputMessage, 0, inputPtr, inputMessage.Length);
        int resultCode = DoCommand(inputPtr, outputPtr);
        // The check runs after the first call, so a login command imposes a 3000 ms pause on
        // whatever command follows it.
        CheckCommandForTimeout(command);
        if (resultCode == 0) { /* EFTR_OK */
          // Result 0 means more parts may follow. Each part is decoded and checked, and the next
          // one is requested with a null input until a non-zero result ends the loop.
          do {
            var output = GetResponsePart(outputPtr, outputMessage, encoding);
            // Once a successful transaction part has been seen, short-circuiting skips the check
            // on later parts.
            transactionSucceed = transactionSucceed || CheckResponseForTransactionSuccess(output);
            result.Add(output);
            resultCode = DoCommand(IntPtr.Zero, outputPtr);
          } while (resultCode == 0);
        } else if (resultCode == 9) { /* EFTR_INFO */
          var output = GetResponsePart(outputPtr, outputMessage, encoding);
          transactionSucceed = transactionSucceed || CheckResponseForTransactionSuccess(output);
          result.Add(output);
        } else {
          throw new ProcessingException(resultCode, ProcessingExceptionReason.TerminalError);
        }

        return result;

      } catch (Exception ex) {
        /* окончание приема данных */
        while (DoCommand(IntPtr.Zero, outputPtr) == 0) ;
        // By this point the leftover parts have been drained, and a 10000 ms pause overrides any
        // shorter one. This also happens for a RetryException, so the re-login that follows waits
        // out the pause.
        SetNextQuery(10000);
        _logger.LogError(ex, ex.Message);
        // If a part already reported success, the failure turns into a warning to the user, and
        // the parts collected so far are returned instead of rethrowing.
        if (transactionSucceed) {
          OnStateNotificationEvent(Properties.Resources.UcsProcessingWorker_SendCommand_Operation_succeed_but_not_all_data_received_from_the_terminal__please_make_slip_copy_if_any);
          return result;
        } else {
          throw;
        }
      } finally {
        Marshal.FreeHGlobal(inputPtr);
        Marshal.FreeHGlobal(outputPtr);
      }
    }

    /// <summary>
    /// A null input pointer asks the library for the next part of the current reply rather than a
    /// new command; the idle callback and user data are passed as null.
    /// </summary>
    private unsafe int DoCommand(IntPtr input, IntPtr output) {

      Marshal.Copy(Zero, 0, output, BufferLength);

      return eftp_do(_eftp,
      input.ToPointer(),
                                      output.ToPointer(),
                                      (void*)0,
                                      (void*)0);
    }

    private bool CheckResponseForTransactionSuccess(string message) {
      // Only parts starting with "60" carry a transaction result. The two-character result code
      // sits at offsets 71–72, and the status text runs from just after the third ESC at or after
      // offset 73 up to the next ESC.
      if (message[0] == '6' && message[1] == '0') {
        var startStatusMessage = Find(message, '\x1B', 2, 73) + 1;
        var stopStatusMessage = Find(message, '\x1B', 0, startStatusMessage);
        var resultMessage = message.Substring(startStatusMessage, stopStatusMessage - startStatusMessage);
        var resultCode = message.Substring(71, 2);
        // "00" counts as success. Any other code throws with text such as "05: <status>", which
        // sends SendCommandInternal down its failure path.
        bool success = resultCode == "00";

        // A '9' at offset 14 also raises an offline-cancel notice, whatever the result code is.
        if (message[14] == '9') {
          OnStateNotificationEvent(Properties.Resources.OfflineCancel);
        }

        if (!success) {
          resultMessage = resultCode + ": " + resultMessage;
          _logger.LogError("Terminal error on sale: {0}", resultMessage);
          throw new ProcessingException(resultMessage, ProcessingExceptionReason.TerminalError);
        } else {
          OnStateNotificationEvent(resultMessage);
        }


        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns the index of the zero-based occurance-th match, scanning from index, or -1 if there
    /// are fewer matches; for "aXbXcX" with symbol 'X', occurance 1 and index 0, the result is 3.
    /// </summary>
    private static int Find(string str, char symbol, int occurance, int index) {
      int count = 0;
      for (int i = index; i < str.Length; i++) {
        if (str[i] == symbol) {
          if (count == occurance) {
            return i;
          }
          count++;
        }
      }
      return -1;
    }

    /// <summary>
    /// The 320 bytes decode to 320 characters in this single-byte code page, but the string is
    /// built from the whole 512-char array. Every part is therefore 512 characters padded with
    /// '\0', so fixed-offset reads such as message[71] stay in range.
    /// </summary>
    private string GetResponsePart(IntPtr output, byte[] outputMessage, System.Text.Encoding encoding) {
      Marshal.Copy(output, outputMessage, 0, outputMessage.Length);
      var outputChar = new char[512];
      encoding.GetDecoder().GetChars(outputMessage, 0, outputMessage.Length, outputChar, 0);
      var response = new string(outputChar);
      _logger.LogDebug(response);
      // The pause check runs before the state check, so a "5X" part sets its 15000 ms pause before
      // it throws.
      CheckResponseForTimeout(response);
      CheckResponseForStateMessages(response);
      return response;
    }


    private void CheckResponseForStateMessages(string message) {
      if (message[0] != '5') {
        return;
      }

      int length = _parser.ParseLength(message);

      // The second character selects the action: '1' forces a re-login, '4' and 'X' abort with an
      // error, and '2', '3', '5' and 'M' only notify the user; any other character is ignored.
      switch (message[1]) {

      case '1':
        throw new RetryException();

      case '2':
        OnStateNotificationEvent(Properties.Resources.EnterPIN);
        break;

      case '3':
        OnStateNotificationEvent(Properties.Resources.OnlineAutorizationReqired);
        break;

      case '4':
        throw new ProcessingException(Properties.Resources.WrongUrn, ProcessingExceptionReason.Unknown);


      case '5':
        // The message text starts at offset 14, and its length comes from ParseLength.
        OnStateNotificationEvent(message.Substring(14, length));
        break;

      case 'M':
        OnStateNotificationEvent(message.Substring(14, length));
        break;

      case 'X': {
        // The two characters at offset 14 are the terminal error code, which the parser turns into
        // text.
        var errorMessage = _parser.ParseErrorCode(message.Substring(14, 2));
        throw new ProcessingException(errorMessage, ProcessingExceptionReason.TerminalError);
      }

      }
    }

    /// <summary>
    /// The three prefixes differ, so one part sets at most one pause: 10000 ms for "60" and "22",
    /// 15000 ms for "5X".
    /// </summary>
    private void CheckResponseForTimeout(string response) {
      if (response[0] == '6' && response[1] == '0') {
        SetNextQuery(10000);
      }
      if (response[0] == '5' && response[1] == 'X') {
        SetNextQuery(15000);
      }
      if (response[0] == '2' && response[1] == '2') {
        SetNextQuery(10000);
      }

    }

    private void CheckCommandForTimeout(string command) {
      if (command[0] == '3' && command[1] == '0') {
        SetNextQuery(3000);
      }
    }

    private TransactionResponse ParseTransactionResponse(IEnumerable<string> response) {
      // When the parser reports operationSucceed as false, the user gets the same slip-copy
      // warning as in SendCommandInternal, and the parsed result is still returned.
      var result = _parser.ParseTransactionResponse(response, _terminalId, out var operationSucceed);
      if (!operationSucceed) {
        OnStateNotificationEvent(Properties.Resources
                                     .UcsProcessingWorker_SendCommand_Operation_succeed_but_not_all_data_received_from_the_terminal__please_make_slip_copy_if_any);
      }

      return result;
    }
    #endregion Utilites

    /// <summary>
    /// All three entry points are loaded from this fixed absolute path with the C calling
    /// convention, and they work on the handle from eftp_create.
    /// </summary>
    [DllImport(dllName: "C:\\UCS\\BIN\\ucs_ms.dll",
        EntryPoint = "eftp_create",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void* eftp_create(void* path);

    [DllImport(dllName: "C:\\UCS\\BIN\\ucs_ms.dll",
        EntryPoint = "eftp_destroy",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe void eftp_destroy(void* pvSelf);

    [DllImport(dllName: "C:\\UCS\\BIN\\ucs_ms.dll",
        EntryPoint = "eftp_do",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe int eftp_do(void* pvSelf,
      void* pchInBuffer,
      void* pchOutBuffer,
      void* pfIdle,
      void* pvData);

    public Task<TransactionResponse> CancelTransaction(string transactionId, int amount) {
      // Any cancellation goes through CancelSell and so sends the "1A" command.
      return CancelSell(transactionId, amount);
    }

    public bool SupportsJournal => false;
    public bool SupportsSellEmergencyCancel => false;
    public bool SupportsUniversalCancel => true;
    public bool SupportUserCancelation => false;

    public Task<IEnumerable<ProcessingJournalRecord>> GetJournal() {
      return Task.FromResult(Enumerable.Empty<ProcessingJournalRecord>());
    }

    public Task<TransactionResponse> ConfirmSell(string transactionId, int amount) {
      // No terminal exchange happens here; the given id is returned with an empty receipt list.
      return Task.FromResult(new TransactionResponse(transactionId, Array.Empty<string[]>()));
    }

    public string GetTransactionId(ProcessingJournalRecord processingJournalRecord) {
      // A record without an RRN yields an empty string.
      return processingJournalRecord.RRN ?? "";
    }
  }
}

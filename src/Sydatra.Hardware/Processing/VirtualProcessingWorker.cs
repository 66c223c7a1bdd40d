/*
 * A test terminal that needs no device: it approves every operation, makes up the RRN and
 * authorization code, prints a short slip and keeps the shift's operations in a journal, which
 * Encashment totals and clears.
 */
namespace Sydatra.Hardware.Processing
{
    /// <summary>Виртуальный терминал эквайринга для тестирования</summary>
    public sealed class VirtualProcessingWorker : HardwareBase, IProcessingWorker
    {
        /// <summary>
        /// Locked on the list itself. Encashment, Approve, GetJournal and Report all take this
        /// lock, and Report's nested lock inside Encashment is allowed because Monitor is
        /// reentrant.
        /// </summary>
        private readonly List<ProcessingJournalRecord> _journal = new List<ProcessingJournalRecord>();
        /// <summary>
        /// Seed is whole seconds since year 1, modulo 10^9, times 1000. For example, 123456789
        /// seconds gives 123456789000 and the first RRN "123456789001". The largest seed,
        /// 999999999000, still fits in 12 digits. Each instance starts from its own seed.
        /// </summary>
        private long _lastRrn = DateTime.Now.Ticks / TimeSpan.TicksPerSecond % 1000000000L * 1000;

        public event EventHandler<MessageChangedEventArgs>? MessageChanged;

        public bool SupportsJournal => true;
        public bool SupportsSellEmergencyCancel => false;
        public bool SupportsUniversalCancel => true;
        public bool SupportUserCancelation => false;

        /// <summary>
        /// No terminal to log in to; completes at once.
        /// </summary>
        public Task Login() => Task.CompletedTask;

        public Task<PreAuthResult> PreAuth(int amount) => Task.FromResult(new PreAuthResult { Amount = amount });

        public Task<TransactionResponse> Sell(int amount, PreAuthResult preAuthResult, CancellationToken? token = null)
        {
            // Amounts of 0 or less are rejected before anything is journaled.
            if (amount <= 0)
                throw new ArgumentException(nameof(amount));
            return Task.FromResult(Approve(ProcessingJournalRecordType.Sell, amount));
        }

        /// <summary>
        /// The given transactionId is reused as the RRN, so the journal holds a sale and its cancel
        /// under the same RRN. The sale is not looked up or removed.
        /// </summary>
        public Task<TransactionResponse> CancelSell(string transactionId, int amount) => Task.FromResult(Approve(ProcessingJournalRecordType.Cancel, amount, transactionId));

        public Task<TransactionResponse> ConfirmSell(string transactionId, int amount) => Task.FromResult(new TransactionResponse(transactionId, Array.Empty<string[]>()));

        /// <summary>
        /// The transactionId is ignored and the return gets a fresh RRN.
        /// </summary>
        public Task<TransactionResponse> Return(string transactionId, int amount) => Task.FromResult(Approve(ProcessingJournalRecordType.Return, amount));

        public Task<TransactionResponse> CancelTransaction(string transactionId, int amount) => CancelSell(transactionId, amount);

        /// <summary>
        /// Routed to Return, while CancelTransaction goes to CancelSell.
        /// </summary>
        public Task<TransactionResponse> CurrentShiftReturn(string transactionId, int amount) => Return(transactionId, amount);

        public Task<EncashmentResponse> Encashment()
        {
            lock (_journal)
            {
                // Amounts are parsed back from the stored strings. Cancels are not netted against
                // sales: two 10000 sales and one 10000 cancel give "Sell" 2/20000 and "Cancel"
                // 1/10000.
                var totals = _journal.GroupBy(r => r.Type)
                                     .Select(g => new TransactionDescription(g.Key.ToString(), g.Count(), g.Sum(r => int.Parse(r.Amount))))
                                     .ToArray();
                // The report is built before the clear so it shows the shift being closed. One
                // lock covers totals, report and clear, so no record can slip in between.
                var lines = Report(false);
                _journal.Clear();
                return Task.FromResult(new EncashmentResponse(lines, totals));
            }
        }

        public Task<string[]> GetReport() => Task.FromResult(Report(false));

        public Task<string[]> GetDetailedReport() => Task.FromResult(Report(true));

        public Task<IEnumerable<ProcessingJournalRecord>> GetJournal()
        {
            lock (_journal)
                return Task.FromResult<IEnumerable<ProcessingJournalRecord>>(_journal.ToArray());
        }

        public string GetTransactionId(ProcessingJournalRecord processingJournalRecord) => processingJournalRecord.RRN;

        private TransactionResponse Approve(ProcessingJournalRecordType type, int amount, string? transactionId = null)
        {
            // Raised before the record is added, with the operation type name as the message.
            MessageChanged?.Invoke(this, new MessageChangedEventArgs(null, type.ToString(), null));
            var now = DateTime.Now;
            // Interlocked gives concurrent approvals distinct RRNs. "d12" zero-pads to 12 digits.
            var rrn = transactionId ?? Interlocked.Increment(ref _lastRrn).ToString("d12");
            // The mask keeps the low 20 bits, 0..1048575. "d6" pads small values, so 42 becomes
            // "000042", but values of 1000000 or more give seven digits.
            var authCode = (rrn.GetHashCode() & 0xFFFFF).ToString("d6");
            // The index is the count before the add, so records are numbered from 0, and numbering
            // restarts at 0 after Encashment clears the list. Card, expiry and terminal fields are
            // fixed placeholder values.
            lock (_journal)
                _journal.Add(new ProcessingJournalRecord(_journal.Count.ToString(), rrn, "************0000", "12/99", "VIRTUAL", amount.ToString(), type,
                    "00000000", "000000000000", now.ToString("dd.MM.yyyy"), now.ToString("HH:mm:ss"), authCode, amount.ToString(), _journal.Count.ToString(), "VIRTUAL"));
            // Amounts are in kopecks: 12345 prints as 123.45, using the current culture's decimal
            // separator. The slip ends with a " " line.
            var slip = new[] { "VIRTUAL TERMINAL", now.ToString("dd.MM.yyyy HH:mm:ss"), type.ToString(), $"RRN: {rrn}", $"AUTH: {authCode}", $"SUM: {amount / 100m:0.00}", " " };
            return new TransactionResponse(rrn, new[] { slip });
        }

        private string[] Report(bool detailed)
        {
            lock (_journal)
            {
                var lines = new List<string> { "VIRTUAL TERMINAL", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") };
                // Only the detailed report lists each record.
                if (detailed)
                    lines.AddRange(_journal.Select(r => $"{r.Type} {r.RRN} {int.Parse(r.Amount) / 100m:0.00}"));
                // Per-type totals are always printed. With an empty journal the report is just the
                // title, the time and the " " line.
                lines.AddRange(_journal.GroupBy(r => r.Type).Select(g => $"{g.Key}: {g.Count()} {g.Sum(r => int.Parse(r.Amount)) / 100m:0.00}"));
                lines.Add(" ");
                return lines.ToArray();
            }
        }
    }
}

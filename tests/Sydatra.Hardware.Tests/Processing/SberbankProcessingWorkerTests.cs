/*
 * Tests SberbankProcessingWorker without its COM server. The journal loop is fed by a
 * RecordingComDriver whose handlers answer NFun, SParam and GParamString from a two-row table, and
 * SbErrorCodes is called directly. The loop is reached by reflection as a non-public instance
 * method whose name begins with <GetJournal> and which takes the driver as its only argument.
 */
using System.Reflection;
using Microsoft.Extensions.Logging.Abstractions;
using Sydatra.Hardware.Processing;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Processing
{
    // The COM server is created afresh on every call and Mono cannot activate its ProgID, so the
    // journal's reading is run on a stand-in server and the error mapping is checked directly.
    public class SberbankProcessingWorkerTests
    {
        [Fact]
        public void JournalIsReadRecordByRecordUntilTheEndCode()
        {
            var records = new[] { ("111", "0"), ("222", "1") };
            var server = new RecordingComDriver();
            // NFun answers 0 for function 7006 while the stored RecordID is 0 or 1, and 4311
            // otherwise, so only two records are readable. SParam stores each parameter the worker
            // sets, for the other handlers to read.
            server.On("NFun", (d, a) => (int)a[0] == 7006 && Convert.ToInt32(d["RecordID"]) < records.Length ? 0 : 4311)
                  .On("SParam", (d, a) => d[(string)a[0]] = a[1])
                  .On("GParamString", (d, a) =>
                  {
                      var (rrn, type) = records[Convert.ToInt32(d["RecordID"])];
                      // RecordID is answered one higher than the stored value, so the records read
                      // back ids 1 and 2. TrxType 0 is expected to map to Sell and 1 to Return.
                      return (string)a[0] switch { "RecordID" => (Convert.ToInt32(d["RecordID"]) + 1).ToString(), "RRN" => rrn, "TrxType" => type, "Amount" => "1000", _ => "x" };
                  });
            var worker = new SberbankProcessingWorker(NullLoggerFactory.Instance);
            var readJournal = typeof(SberbankProcessingWorker).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                                                             .Single(m => m.Name.StartsWith("<GetJournal>") && m.GetParameters().Length == 1);

            var journal = ((IEnumerable<ProcessingJournalRecord>)readJournal.Invoke(worker, new object[] { server })).ToList();

            Assert.Equal(new[] { "111", "222" }, journal.Select(r => r.RRN));
            Assert.Equal(new[] { ProcessingJournalRecordType.Sell, ProcessingJournalRecordType.Return }, journal.Select(r => r.Type).ToArray());
            Assert.Equal(new[] { "1", "2" }, journal.Select(r => r.RecordId));
        }

        [Fact]
        public void ErrorCodesMapToReasonsAndTexts()
        {
            Assert.Equal(ProcessingExceptionReason.ConnectionError, SbErrorCodes.GetReason(99));
            Assert.Equal(ProcessingExceptionReason.UserCancel, SbErrorCodes.GetReason(2000));
            Assert.Equal(ProcessingExceptionReason.Unknown, SbErrorCodes.GetReason(4100));
            Assert.Contains(Properties.Resources.SbErrorCodes_GetErrorMessage_CustomerCanceledAnOperationTryAgain, SbErrorCodes.GetErrorMessage(4334));
            Assert.StartsWith("Ошибка эквайринга 99.", SbErrorCodes.GetErrorMessage(99));
        }
    }
}

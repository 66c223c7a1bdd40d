/*
 * Runs each worker that talks to a terminal through a separate program against PaymentTools.exe
 * from the test output folder, copied under the name that worker starts. The helpers copy that
 * program, make unique temporary exchange folders, and set PAYMENT_TOOL_LINGER for the length of
 * one call. The longer tests walk a sale through refund or cancel, a report and the day close,
 * checking slip text and totals. They end with the error the program gives for an unknown or
 * already used transaction.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging.Abstractions;
using Sydatra.Hardware.Processing;
using Sydatra.Hardware.Processing.Inpas;
using Xunit;

namespace Sydatra.Hardware.Tests.Processing
{
    // Workers that run a terminal's console program, here the PaymentTools stand-in copied under
    // the program's name (the tests run in the test output folder).
    public class ConsoleProgramWorkerTests
    {
        /// <summary>
        /// The test output folder, where PaymentTools.exe sits and where copies named for the
        /// workers are put.
        /// </summary>
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        private static string Program(string path)
        {
            // Overwrites any copy left by an earlier run, so the tests can be rerun.
            File.Copy(Path.Combine(Bin, "PaymentTools.exe"), path, true);
            return path;
        }

        private static string TempFolder(string name)
        {
            // A fresh GUID per call keeps the folders of different tests and runs apart.
            var path = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid());
            Directory.CreateDirectory(path);
            return path;
        }

        // The stand-in tool stays running for a while after it writes its result.
        private static async Task<T> WithLingeringTool<T>(Func<Task<T>> run)
        {
            // Environment variables are process-wide and are inherited by programs the worker
            // starts, so the tool sees 120. The finally clears it even when run throws, so later
            // calls start the tool without it.
            Environment.SetEnvironmentVariable("PAYMENT_TOOL_LINGER", "120");
            try
            {
                return await run();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PAYMENT_TOOL_LINGER", null);
            }
        }

        [Fact]
        public async Task AcquiringConsoleProgramSellsRefundsClosesDayAndReadsJournal()
        {
            var exchange = TempFolder("console");
            // Amounts are in minor units: 1000 comes out as 10.00 RUB on the slip.
            var worker = new ConsoleProcessingWorker(Path.Combine(Bin, "PaymentTools.exe"), exchange, ProcessingType.Sberbank, NullLoggerFactory.Instance);
            await worker.Login();
            var sale = await worker.Sell(1000, new PreAuthResult { Amount = 1000 });
            Assert.Contains("SUM: 10.00 RUB", sale.Checks[0]);
            await worker.Return(sale.TransactionId, 1000);
            Assert.True(worker.SupportsJournal);
            var journal = (await worker.GetJournal()).ToList();
            Assert.Equal(new[] { ProcessingJournalRecordType.Sell, ProcessingJournalRecordType.Return }, journal.Select(r => r.Type).ToArray());
            Assert.Equal(sale.TransactionId, journal[0].RRN);

            // Closing the day reports one sale and one refund of 1000 each, and afterwards the
            // journal is empty.
            var day = await worker.Encashment();
            Assert.Equal(new[] { ("SALE", 1, 1000), ("REFUND", 1, 1000) }, day.Transactions.Select(t => (t.Type, t.Count, t.Amount)));
            Assert.Empty(await worker.GetJournal());

            // An unknown transaction makes the program answer code 25, which the worker raises as
            // a TerminalError.
            var error = await Assert.ThrowsAsync<ProcessingException>(() => worker.CancelSell("999", 100));
            Assert.Equal((25, ProcessingExceptionReason.TerminalError), (error.ErrorCode, error.ProcessingExceptionReason));
            Directory.Delete(exchange, true);
        }

        // The worker waits 45 s before it looks for the result of a program that is still running.
        [Fact]
        public async Task AcquiringConsoleProgramStillRunningAfterItsResultIsStoppedAndTheSaleKept()
        {
            var exchange = TempFolder("console");
            var worker = new ConsoleProcessingWorker(Path.Combine(Bin, "PaymentTools.exe"), exchange, ProcessingType.Sberbank, NullLoggerFactory.Instance);
            var sale = await WithLingeringTool(() => worker.Sell(1000, new PreAuthResult { Amount = 1000 }));
            Assert.Contains("SUM: 10.00 RUB", sale.Checks[0]);
            Directory.Delete(exchange, true);
        }

        [Fact]
        public async Task PilotCallerStillRunningAfterItsResultIsStoppedAndTheSaleKept()
        {
            var pilot = TempFolder("pilot");
            File.WriteAllText(Path.Combine(pilot, "pilot_nt.dll"), "");
            Program(Path.Combine(Bin, "pilot_nt_caller.exe"));
            // The worker gets the temporary folder as its first and third arguments, and the test
            // output folder, where pilot_nt_caller.exe was copied, as its second.
            var worker = new SbPilotCallerProcessingWorker(pilot, Bin, pilot);
            var sale = await WithLingeringTool(() => worker.Sell(500, new PreAuthResult()));
            Assert.Contains("SUM: 5.00 RUB", sale.Checks[0][0]);
            Directory.Delete(pilot, true);
        }

        [Fact]
        public async Task PilotCallerSellsCancelsRefundsReportsAndClosesDay()
        {
            var pilot = TempFolder("pilot");
            File.WriteAllText(Path.Combine(pilot, "pilot_nt.dll"), "");
            Program(Path.Combine(Bin, "pilot_nt_caller.exe"));
            var worker = new SbPilotCallerProcessingWorker(pilot, Bin, pilot);
            var messages = new List<MessageChangedEventArgs>();
            worker.MessageChanged += (_, e) => messages.Add(e);

            var preAuth = await worker.PreAuth(1000);
            var sale = await worker.Sell(1000, preAuth);
            // With this worker the sale is done during PreAuth: Sell returns the very response
            // object that PreAuth produced.
            Assert.Same(preAuth.Response, sale);
            Assert.Contains("SUM: 10.00 RUB", sale.Checks[0][0]);
            // The header, PIN prompt and footer are expected together in a single MessageChanged
            // event.
            Assert.Contains(messages, m => m.Header == "СУММА 10.00" && m.Pin == "ВВЕДИТЕ ПИН" && m.Footer == "ОДОБРЕНО");
            await worker.CancelSell(sale.TransactionId, 1000);

            // A PreAuthResult that did not come from PreAuth, with Amount 0, is still accepted for
            // a sale of 500.
            var second = await worker.Sell(500, new PreAuthResult { Amount = 0 });
            var refund = await worker.Return(second.TransactionId, 500);
            Assert.Contains("REFUND", refund.Checks[0][0]);
            // The report counts both sales, 1000 + 500 = 1500 shown as 15.00, including the
            // cancelled one, which the day close then lists as one cancel of 10.00.
            Assert.Contains("SALE: 2 15.00", (await worker.GetReport())[0]);
            Assert.Contains("CANCEL: 1 10.00", (await worker.Encashment()).CheckLines[0]);

            // Refunding the sale that was cancelled above is refused with code 4125.
            var error = await Assert.ThrowsAsync<ProcessingException>(() => worker.Return(sale.TransactionId, 1000));
            Assert.Equal(4125, error.ErrorCode);
            Directory.Delete(pilot, true);
        }

        [Fact]
        public async Task Arcus2CommandLineToolSellsRefundsCancelsReportsAndClosesDay()
        {
            // The worker's fixed paths as literal names in the working folder. With MONO_IOMAP, Mono
            // opens files and runs the program by the names with '/' for '\'; the links lead the
            // two spellings of c:\arcus2 to one folder, C:/Arcus2, whose CommandLineTool/bin is here.
            Process.Start("bash", "-c \"mkdir -p c: C:/Arcus2/CommandLineTool && ln -sfn C:/Arcus2 'c:\\arcus2' && ln -sfn ../C:/Arcus2 c:/arcus2"
                + " && ln -sfn ../../.. C:/Arcus2/CommandLineTool/bin && touch 'c:\\arcus2\\dll\\Arccom.dll'"
                + " && cp PaymentTools.exe 'C:\\Arcus2\\CommandLineTool\\bin\\CommandLineTool.exe' && cp PaymentTools.exe CommandLineTool.exe && chmod +x *CommandLineTool.exe\"").WaitForExit();
            // Built without arguments, so it depends on the fixed folders that the bash command
            // prepares; WaitForExit makes sure they exist first.
            var worker = new Arcus2ProcessingWorker();
            await worker.Login();

            var sale = await worker.Sell(1200, new PreAuthResult { Amount = 1200 });
            Assert.Contains("SUM: 12.00 RUB", sale.Checks[0][0]);
            await worker.Return(sale.TransactionId, 200);
            await worker.CancelTransaction(sale.TransactionId, 1200);
            await worker.Sell(300, new PreAuthResult { Amount = 300 });
            var last = await worker.CancelSell("", 300);
            Assert.Contains("CANCEL", last.Checks[0][0]);
            // The sales 1200 + 300 = 1500 give SALE: 2 15.00, and the partial refund of 200 gives
            // REFUND: 1 2.00 at the day close.
            Assert.Contains("SALE: 2 15.00", (await worker.GetReport())[0]);
            Assert.Contains("REFUND: 1 2.00", (await worker.Encashment()).CheckLines[0]);

            // The sale cancelled above is not found again, and the message joins code 25 with the
            // program's text.
            var error = await Assert.ThrowsAsync<ProcessingException>(() => worker.CancelTransaction(sale.TransactionId, 1200));
            Assert.Equal("Ошибка Arcus2 25: ORIGINAL TRANSACTION NOT FOUND", error.Message);
        }

        [Fact]
        public async Task InpasCallerSellsAndRefunds()
        {
            // InpasProcessingWorker takes no path, so the caller program is copied into the test
            // output folder before the worker is built.
            Program(Path.Combine(Bin, "inpas_caller.exe"));
            var worker = new InpasProcessingWorker(NullLoggerFactory.Instance);
            var sale = await worker.Sell(1500, new PreAuthResult { Amount = 1500 });
            Assert.Contains("SUM: 15.00 RUB", sale.Checks[0]);
            var refund = await worker.Return(sale.TransactionId, 1500);
            Assert.Contains("REFUND", refund.Checks[0]);
            var day = await worker.Encashment();
            Assert.Equal(new[] { 1, 1 }, day.Transactions.Select(t => t.Count));

            // Appending 0 makes an id that the program does not know.
            var error = await Assert.ThrowsAsync<ProcessingException>(() => worker.Return(sale.TransactionId + "0", 100));
            Assert.Equal((25, "ORIGINAL TRANSACTION NOT FOUND"), (error.ErrorCode, error.Message));
        }
    }
}

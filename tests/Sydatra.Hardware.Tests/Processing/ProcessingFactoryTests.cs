/*
 * Checks that WindowsProcessingFactory accepts exactly the processing types in its table, creates
 * the matching worker type for each, and makes an exchange folder per type under the data root. It
 * walks every ProcessingType value, so any new enum member must either be added to the table or be
 * refused by CanCreate. A final case turns on the console tool option and expects
 * ProcessingType.Sberbank to be served by ConsoleProcessingWorker instead.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Sydatra.Hardware.Processing;
using Xunit;

namespace Sydatra.Hardware.Tests.Processing
{
    public class ProcessingFactoryTests
    {
        /// <summary>
        /// Minimal IProcessingSettings in which only ProcessingType varies between calls.
        /// </summary>
        private sealed class Settings : IProcessingSettings
        {
            public ProcessingType ProcessingType { get; set; }
            public int? SlipCopies => null;
            public string ConnectionString => "";
        }

        [Fact]
        public void EachAcceptedTypeGivesItsWorkerAndExchangeFolder()
        {
            var root = Path.Combine(Path.GetTempPath(), "factory-" + Guid.NewGuid());
            // Options.Create wraps this same instance, so the console tool settings changed below
            // reach the factory that is already built.
            var options = new ProcessingFactoryOptions { DataRootPath = root };
            IProcessingFactory factory = new WindowsProcessingFactory(Options.Create(options), NullLoggerFactory.Instance);
            var expected = new Dictionary<ProcessingType, Type>
            {
                [ProcessingType.Sberbank] = typeof(SberbankProcessingWorker),
                [ProcessingType.SbPilot] = typeof(SbPilotCallerProcessingWorker),
                [ProcessingType.UCS] = typeof(UcsProcessingWorker),
                [ProcessingType.Arcus] = typeof(Arcus2ProcessingWorker),
                [ProcessingType.Virtual] = typeof(VirtualProcessingWorker),
                [ProcessingType.Inpas] = typeof(Hardware.Processing.Inpas.InpasProcessingWorker),
            };
            foreach (ProcessingType type in Enum.GetValues(typeof(ProcessingType)))
            {
                var settings = new Settings { ProcessingType = type };
                Assert.Equal(expected.ContainsKey(type), factory.CanCreate(settings));
                if (!expected.ContainsKey(type))
                    continue;
                using (var worker = factory.Create(settings))
                    Assert.IsType(expected[type], worker);
                Assert.True(Directory.Exists(Path.Combine(root, "Exchange", "Processing", type.ToString())));
            }

            // With the console tool allowed, Sberbank goes through it.
            options.UseConsoleProcessingTool = true;
            // Points at the test assembly, a file known to exist.
            options.ConsoleProcessingToolPath = typeof(ProcessingFactoryTests).Assembly.Location;
            using (var worker = factory.Create(new Settings { ProcessingType = ProcessingType.Sberbank }))
                Assert.IsType<ConsoleProcessingWorker>(worker);
            Directory.Delete(root, true);
        }
    }
}

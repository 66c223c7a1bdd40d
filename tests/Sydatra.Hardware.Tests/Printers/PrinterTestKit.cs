/*
 * Supplies simple in-memory implementations of the printing library's interfaces for the printer
 * tests: texts, settings, a cashier, key-value storage, a check layout and template sources.
 * Storage keeps live objects in a public dictionary, so tests can read saved checks and counters
 * directly. The renderer emits fixed one-line formats that tests compare exactly. Templates come
 * either from a folder under the test output directory or from the test assembly's embedded
 * resources.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Sydatra.Hardware.Files;
using Sydatra.Hardware.Printers;

namespace Sydatra.Hardware.Tests.Printers
{
    /// <summary>
    /// The default values "Concert" and "T-42" appear in the expected template output in
    /// TemplateTests.
    /// </summary>
    public class TicketModel
    {
        public string Title { get; set; } = "Concert";
        public string Qr { get; set; } = "T-42";
    }

    /// <summary>What a kiosk program hands in: texts, settings, a cashier, storage and a check layout.</summary>
    internal sealed class Localizer : IStringLocalizer
    {
        /// <summary>
        /// Only "Ticket" is translated, to "Билет"; any other name is returned as itself and
        /// flagged as not found.
        /// </summary>
        public LocalizedString this[string name] => new LocalizedString(name, name == "Ticket" ? "Билет" : name, name != "Ticket");
        /// <summary>
        /// Format arguments are ignored.
        /// </summary>
        public LocalizedString this[string name, params object[] arguments] => this[name];
        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => new[] { this["Ticket"] };
    }

    internal sealed class Settings : IPrinterSettings
    {
        public string Name { get; set; }
        public DriverType Driver { get; set; }
        public ConnectionType Connection { get; set; }
        public string Port { get; set; }
        /// <summary>
        /// BaudRate defaults to 9600 unless a test sets it, as PortPrinterTests does with 115200.
        /// </summary>
        public int BaudRate { get; set; } = 9600;
        public int Model { get; set; }
        public int ErrorChance { get; set; }
        public IDictionary<int, int> VatConvert { get; set; }
        public string IpAddress { get; set; }
        public IPrinterSettings RemotePrinterSettings { get; set; }
        public IPrinterSettings CheckPrinterSettings { get; set; }
        public int WidhtCheck { get; set; } = 32;
        public string Secret { get; set; }
        public bool AllowPrintSlips { get; set; }
        public int? CodePage { get; set; }
        public int? StringLength { get; set; }
    }

    internal sealed class Cashier : ICashier
    {
        public string Name => "Иванов";
        public string Identity => "2";
        public string Inn => "7700000000";
    }

    internal sealed class MemoryStorage : ILocalStorage
    {
        /// <summary>
        /// The dictionary is public so tests can cast stored objects back, for example
        /// "CheckDocument" or "PrinterCounters".
        /// </summary>
        public readonly Dictionary<string, object> Values = new();
        /// <summary>
        /// A missing key returns the factory's value without storing it; only Write stores. A
        /// stored value of another type makes the cast throw.
        /// </summary>
        public T Read<T>(string key, Func<T> factory) => Values.TryGetValue(key, out var v) ? (T)v : factory();
        /// <summary>
        /// The write completes at once and replaces any earlier value under the key.
        /// </summary>
        public Task Write<T>(string key, T value) { Values[key] = value; return Task.CompletedTask; }
    }

    internal sealed class LineCheckRenderer : ICheckRenderer
    {
        /// <summary>
        /// The width is ignored. Each entry yields text and quantity x price - discount to two
        /// decimals, e.g. 2 x 1000 - 0 gives "Билет 2000.00"; a final line gives the FD number.
        /// </summary>
        public IEnumerable<string> RenderCheck(CheckDocument check, int width) =>
            check.Entries.Select(e => $"{e.Text} {e.Quantity * e.Price - e.Discount:0.00}").Append($"FD {check.CheckData.Fd}");
        /// <summary>
        /// One summary line of cash, sells and returns, followed by one line per logged payment.
        /// </summary>
        public IEnumerable<string> RenderReport(PrinterCounters counters, int width) =>
            new[] { $"Cash {counters.Cash:0.00} Sells {counters.Sells} Returns {counters.Returns}" }
                .Concat(counters.Payments.Select(p => $"{p.Type} {p.PaymentType} {p.Amount:0.00}"));
    }

    internal static class Templates
    {
        /// <summary>
        /// Template files are read from Printers/Templates under the application base directory, so
        /// they must be copied to the test output.
        /// </summary>
        public static string Folder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printers", "Templates");

        public static FileProvider FromFolder() =>
            new FileProvider(new[] { new PathFileProvider(Options.Create(new PathFileProviderOptions { Paths = { Folder } })) });

        public static FileProvider FromResources() =>
            new FileProvider(new[] { new AssemblyResourceFileProvider(Options.Create(new AssemblyResourceFileProviderOptions { Assemblies = { typeof(Templates).Assembly } })) });

        /// <summary>
        /// Without an explicit provider, the Liquid renderer reads templates from the folder.
        /// </summary>
        public static DotLiquidDocumentRenderer Liquid(FileProvider files = null) => new DotLiquidDocumentRenderer(files ?? FromFolder(), new Localizer());
    }
}

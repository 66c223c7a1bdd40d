/*
 * Wires the library as a kiosk program does: the template sources (FileProvider options), the Liquid
 * renderer, what the program hands in (texts, cashier, storage, check layout) and the printer
 * factory; then creates the printer named in printer.json and prints a ticket from
 * Templates/Ticket.liquid. The virtual printer writes what it prints to VirtualPrinter.txt.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Sydatra.Hardware.Files;
using Sydatra.Hardware.Printers;

namespace Sydatra.Hardware.Example
{
    /// <summary>
    /// Ticket data that Main passes to the printer as the document to print.
    /// </summary>
    public class Ticket
    {
        public string Title { get; set; }
        public decimal Price { get; set; }
        public string Code { get; set; }
    }

    /// <summary>
    /// Filled from printer.json by Json.NET, matched by property name; properties the file leaves
    /// out keep their defaults (null, zero or false).
    /// </summary>
    internal sealed class PrinterSettings : IPrinterSettings
    {
        public string Name { get; set; }
        public DriverType Driver { get; set; }
        public ConnectionType Connection { get; set; }
        public string Port { get; set; }
        public int BaudRate { get; set; }
        public int Model { get; set; }
        public int ErrorChance { get; set; }
        public IDictionary<int, int> VatConvert { get; set; }
        public string IpAddress { get; set; }
        public IPrinterSettings RemotePrinterSettings { get; set; }
        public IPrinterSettings CheckPrinterSettings { get; set; }
        public int WidhtCheck { get; set; }
        public string Secret { get; set; }
        public bool AllowPrintSlips { get; set; }
        public int? CodePage { get; set; }
        public int? StringLength { get; set; }
    }

    /// <summary>
    /// String localizer backed by a fixed dictionary of two entries.
    /// </summary>
    internal sealed class Texts : IStringLocalizer
    {
        private static readonly Dictionary<string, string> Values = new() { ["Museum"] = "Городской музей", ["Price"] = "Цена" };
        /// <summary>
        /// A known name returns its text, so "Price" gives "Цена" with ResourceNotFound false; an
        /// unknown name such as "Total" comes back as "Total" with ResourceNotFound true.
        /// </summary>
        public LocalizedString this[string name] => new LocalizedString(name, Values.TryGetValue(name, out var v) ? v : name, !Values.ContainsKey(name));
        /// <summary>
        /// Gives the same string as the one-argument indexer; the arguments are not formatted into
        /// it.
        /// </summary>
        public LocalizedString this[string name, params object[] arguments] => this[name];
        /// <summary>
        /// includeParentCultures is ignored, and the result is the two dictionary entries.
        /// </summary>
        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => Values.Keys.Select(k => this[k]);
    }

    internal sealed class Cashier : ICashier
    {
        public string Name => "Киоск 1";
        public string Identity => "1";
        public string Inn => "";
    }

    /// <summary>
    /// Stores each key as a JSON file named key + ".json", resolved against the current working
    /// directory.
    /// </summary>
    internal sealed class FileStorage : ILocalStorage
    {
        /// <summary>
        /// A missing file yields factory() and writes nothing, so the default is not saved until
        /// Write is called.
        /// </summary>
        public T Read<T>(string key, Func<T> factory) =>
            File.Exists(key + ".json") ? JsonConvert.DeserializeObject<T>(File.ReadAllText(key + ".json")) : factory();
        /// <summary>
        /// Writes synchronously and returns an already completed task.
        /// </summary>
        public Task Write<T>(string key, T value)
        {
            File.WriteAllText(key + ".json", JsonConvert.SerializeObject(value));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Lays out a check as one line per entry and ignores width; Text "Билет", Quantity 2, Price
    /// 350 gives "Билет 2 x 350.00", with the current culture's decimal separator.
    /// </summary>
    internal sealed class CheckLines : ICheckRenderer
    {
        public IEnumerable<string> RenderCheck(CheckDocument check, int width) =>
            check.Entries.Select(e => $"{e.Text} {e.Quantity} x {e.Price:0.00}");
        /// <summary>
        /// The report holds a single line with the cash counter.
        /// </summary>
        public IEnumerable<string> RenderReport(PrinterCounters counters, int width) =>
            new[] { $"Cash {counters.Cash:0.00}" };
    }

    public static class Program
    {
        public static async Task Main()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var services = new ServiceCollection();
            // The Templates folder beside the executable is the only template path added.
            services.Configure<PathFileProviderOptions>(o => o.Paths.Add(Path.Combine(folder, "Templates")));
            services.AddSingleton<IFileProvider, PathFileProvider>();
            services.AddSingleton<IStringLocalizer, Texts>();
            services.AddDotLiquidRenderer();
            services.AddSingleton<ICashier, Cashier>();
            services.AddSingleton<ILocalStorage, FileStorage>();
            services.AddSingleton<ICheckRenderer, CheckLines>();
            // The container builds the factory and passes in whichever of the services above its
            // constructor asks for.
            services.AddSingleton<PrinterFactory>();

            // Disposing the provider also disposes the disposable singletons it created.
            using var provider = services.BuildServiceProvider();
            // If printer.json is missing next to the executable, ReadAllText throws before any
            // printer is created.
            var settings = JsonConvert.DeserializeObject<PrinterSettings>(File.ReadAllText(Path.Combine(folder, "printer.json")));
            // File.Delete does nothing when the file is absent. It clears the last run's output so
            // that the read at the end shows only this ticket.
            File.Delete(VirtualPrinter.FileName);
            // The printer is disposed when the block ends, which comes before its output file is
            // read.
            using (var printer = provider.GetRequiredService<PrinterFactory>().Create(settings))
            {
                await printer.PrintDocumentAsync(new Ticket { Title = "Входной билет", Price = 350m, Code = "T-0001" });
            }
            // If nothing recreated the file after the delete, for example because printer.json
            // names a non-virtual printer, ReadAllText throws.
            Console.WriteLine(File.ReadAllText(VirtualPrinter.FileName));
        }
    }
}

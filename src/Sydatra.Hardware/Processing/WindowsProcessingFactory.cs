/*
 * Chooses and builds a terminal worker from the configured processing type. CanCreate lists the
 * supported types. CreateInternal first makes sure a per-type exchange folder exists under the
 * data root, then constructs the matching worker and gives it the logger factory, folder or
 * application path it needs.
 */
using System.IO;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Sydatra.Hardware.Processing {

  public class WindowsProcessingFactory : ProcessingFactoryBase {
    private readonly ILoggerFactory        _loggerFactory;
    private readonly ProcessingFactoryOptions _options;

    public WindowsProcessingFactory(IOptions<ProcessingFactoryOptions> options, ILoggerFactory loggerFactory) {
      _loggerFactory = loggerFactory;
      _options = options.Value;
    }

    public override bool CanCreate(IProcessingSettings settings) {
      switch (settings.ProcessingType) {
      case ProcessingType.Sberbank:
      case ProcessingType.UCS:
      case ProcessingType.Arcus:
      case ProcessingType.Virtual:
      case ProcessingType.SbPilot:
      case ProcessingType.Inpas:
        return true;
      default:
        return false;
      }
    }

    protected override IProcessingWorker CreateInternal(IProcessingSettings settings) {
      // For a data root R and type Ucs, this yields R\Exchange\Processing\Ucs; CreateDirectory
      // also creates any missing parent folders.
      var path = Path.Combine(_options.DataRootPath, "Exchange", "Processing", settings.ProcessingType.ToString());

      if (!Directory.Exists(path)) {
        Directory.CreateDirectory(path);
      }

      switch (settings.ProcessingType) {
      case ProcessingType.Sberbank:
        // Sberbank uses the console-tool worker when AllowConsoleProcessingTool is set and the
        // direct worker otherwise; only the console worker receives the exchange folder.
        return _options.AllowConsoleProcessingTool
               ? new ConsoleProcessingWorker(_options.ConsoleProcessingToolPath,
                                            path,
                                            settings.ProcessingType,
                                            _loggerFactory)
               : new SberbankProcessingWorker(_loggerFactory);
      case ProcessingType.SbPilot:
        // An empty or missing ApplicationPath falls back to the process's current directory.
        return new SbPilotCallerProcessingWorker(null, string.IsNullOrEmpty(_options.ApplicationPath) ? Directory.GetCurrentDirectory() : _options.ApplicationPath, path);
      case ProcessingType.UCS:
        return new UcsProcessingWorker(_loggerFactory);
      case ProcessingType.Arcus:
        return new Arcus2ProcessingWorker();
      case ProcessingType.Virtual:
        return new VirtualProcessingWorker();
      
      case ProcessingType.Inpas:
        return new Inpas.InpasProcessingWorker(_loggerFactory);
      // The six types handled above are the same six that CanCreate accepts, so only other values
      // reach this branch and throw.
      default:
        throw new ArgumentException($"Unknown {nameof(ProcessingType)}: {settings.ProcessingType}");
      }
    }
  }
}

/*
 * Payment terminal settings: driver kind, connection string and SlipCopies, which is nullable so
 * that unset differs from zero.
 */
namespace Sydatra.Hardware.Processing
{
    /// <summary>
    /// Параметры драйвера процессинга
    /// </summary>
    public interface IProcessingSettings : ISettings
    {
        ProcessingType ProcessingType { get; }
        int? SlipCopies { get; }
        string ConnectionString { get; }
    }
}

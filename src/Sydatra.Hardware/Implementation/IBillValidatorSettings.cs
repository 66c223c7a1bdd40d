/*
 * Port name, baud rate and driver for a bill validator; unlike the other settings contracts, it
 * does not extend ISettings.
 */
namespace Sydatra.Hardware.BillValidator
{
    public interface IBillValidatorSettings
    {
        string Port { get; }
        int BaudRate { get; }
        BillValidatorDriver Driver { get; }
    }
}

/*
 * Dispenser kinds read from ICardDispenserSettings.Type; Virtual is 0, so it is the default.
 */
namespace Sydatra.Hardware.CardDispenser
{
    public enum CardDispenserType
    {
        Virtual,
        CardVending,
        Pointman,
        Crt,
        Crt571
    }
}

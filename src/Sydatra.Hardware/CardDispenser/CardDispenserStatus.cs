/*
 * States returned by ICardDispenser.GetStatus; Empty is 0, so it is the default.
 */
namespace Sydatra.Hardware.CardDispenser
{
    public enum CardDispenserStatus
    {
        Empty,
        Ready,
        Busy,
        Error,
        CardLowLevel,
        DiscardBinFull,
        ErrorJam,
        ErrorOpen,
        Disabled
    }
}

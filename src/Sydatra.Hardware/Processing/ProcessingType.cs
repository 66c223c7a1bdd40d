/*
 * Payment terminal drivers chosen through IProcessingSettings.ProcessingType; UCS is 0, so it is
 * the default.
 */
namespace Sydatra.Hardware.Processing
{
    public enum ProcessingType
    {
        UCS,
        Sberbank,
        Virtual,
        Arcus,
        Aqsi,
        SbPilot,
        Lanter,
        Evotor,
        Tap2Go,
        RsSbp,
        Inpass,
        RaifSbp,
        Inpas
    }
}

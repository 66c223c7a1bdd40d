/*
 * Combinable marking-check result flags. None is 0, so Checked together with SuccessKp equals 3.
 */
using System;

namespace Sydatra.Hardware.Printers
{
    [Flags]
    public enum KMServerCheckingStatus
    {
        None = 0,
        Checked = 1,
        SuccessKp = 2,
        SuccessStatus = 4,
        SuccessEstimatedStatus = 8,
        StandAlone = 16
    }
}

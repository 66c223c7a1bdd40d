/*
 * Buzzer patterns accepted by ICardReader.Beep; Single is 0, so it is the default.
 */
using System;

namespace Sydatra.Hardware.CardReader
{
    public enum BeepType
    {
        Single,
        Double,
        Long
    }
}

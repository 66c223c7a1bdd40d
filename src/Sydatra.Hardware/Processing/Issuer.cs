/*
 * Card payment systems as power-of-two flags, so one value can combine several; for example, MIR
 * with VISA is 17.
 */
namespace Sydatra.Hardware.Processing
{
    using System;

    [Flags]
    public enum Issuer : int
    {
        MIR = 1,
        BELCARD = 2,
        MASTERCARD = 4,
        UNION_PAY = 8,
        VISA = 16,
        NATIONAL_CARD = 32,
        UNKNOWN = 64
    }
}

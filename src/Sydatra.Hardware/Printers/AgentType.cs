/*
 * Combinable agent flags. Values start at 4, so no named member equals 0.
 */
using System;

namespace Sydatra.Hardware.Printers
{
    [Flags]
    public enum AgentType
    {
        PaymentAgent = 4,
        PaymentSubAgent = 8,
        Attorney = 16,
        Broker = 32,
        Agent = 64
    }
}

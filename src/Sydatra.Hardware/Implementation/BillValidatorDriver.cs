/*
 * Bill validator drivers; Virtual is 0, so it is the default.
 */
namespace Sydatra.Hardware.BillValidator
{
    public enum BillValidatorDriver
    {
        Virtual,
        CashCode
    }
}

/*
 * Assembly-internal states pairing a sale or return with uncommitted or committed.
 */
namespace Sydatra.Hardware.Processing
{
    internal enum TransactionType
    {
        UncommitedSale,
        CommitedSale,
        UncommitedReturn,
        CommitedReturn
    }
}

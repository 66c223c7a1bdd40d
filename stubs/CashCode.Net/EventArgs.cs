/*
 * Stand-in for the event data of the vendor library CashCode.Net (see CashCodeBillValidator.cs).
 */
namespace CashCode.Net
{
    public enum BillRecievedStatus
    {
        Success,
        Rejected
    }

    public enum BillCassetteStatus
    {
        Inplace,
        Removed,
        Full
    }

    public class BillReceivedEventArgs : EventArgs
    {
        public BillReceivedEventArgs(BillRecievedStatus status, int value, string rejectedReason)
        {
            Status = status;
            Value = value;
            RejectedReason = rejectedReason;
        }

        public BillRecievedStatus Status { get; }
        public int Value { get; }
        public string RejectedReason { get; }
    }

    public class BillStackingEventArgs : EventArgs
    {
        public BillStackingEventArgs(int value) => Value = value;

        public int Value { get; }

        /// <summary>Return the bill instead of stacking it.</summary>
        public bool Cancel { get; set; }

        /// <summary>Keep the bill in escrow while the handlers decide; here they decide at once.</summary>
        public bool Hold { get; set; }
    }

    public class BillCassetteEventArgs : EventArgs
    {
        public BillCassetteEventArgs(BillCassetteStatus status) => Status = status;

        public BillCassetteStatus Status { get; }
    }

    public class BillExceptionEventArgs : EventArgs
    {
        public BillExceptionEventArgs(string message) => Message = message;

        public string Message { get; }
    }
}

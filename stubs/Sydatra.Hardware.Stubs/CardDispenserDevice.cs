/*
 * Base of the card dispenser device stand-ins (CRT, CRT-571, card vending): a device on the far
 * end of a PtyDevice line, answering what the port sends from a background thread. It keeps the
 * dispenser's state: the cards in the stacker (each a UID, null for a card without a chip), the
 * card in the channel and where it is, and the cards taken into the bin.
 */
using System.Threading;

namespace Sydatra.Hardware.Stubs
{
    public abstract class CardDispenserDevice : IDisposable
    {
        protected readonly object Sync = new object();
        private readonly Thread _thread;
        private volatile bool _disposed;

        protected CardDispenserDevice(string portName)
        {
            Line = new PtyDevice(portName);
            _thread = new Thread(() =>
            {
                try
                {
                    while (!_disposed)
                        Serve();
                }
                catch (Exception) when (_disposed)
                {
                }
            }) { IsBackground = true };
            _thread.Start();
        }

        protected PtyDevice Line { get; }

        /// <summary>Cards in the stacker, first out first: the card's UID, or null for a card without a chip.</summary>
        public Queue<string?> Stacker { get; } = new Queue<string?>();

        public int Bin { get; set; }

        public int BinCapacity { get; set; } = 100;

        public bool Jammed { get; set; }

        /// <summary>Where the card in the channel is: none, held at the mouth, or inside at the reader.</summary>
        public enum Position { None, Mouth, Reader }

        public Position CardPosition { get; protected set; }

        /// <summary>UID of the card in the channel.</summary>
        public string? CardUid { get; protected set; }

        /// <summary>Whether the card at the mouth came out of the device (rather than being put in by a customer).</summary>
        protected bool CardReturned { get; set; }

        public void Load(params string?[] uids)
        {
            lock (Sync)
                foreach (var uid in uids)
                    Stacker.Enqueue(uid);
        }

        /// <summary>The customer takes the card the device gave out at the mouth; waits for it up to the timeout.</summary>
        public string? TakeCard(int timeout = 10000)
        {
            for (var waited = 0; ; waited += 20)
            {
                lock (Sync)
                {
                    if (CardPosition == Position.Mouth && CardReturned)
                    {
                        var uid = CardUid;
                        CardPosition = Position.None;
                        CardUid = null;
                        return uid;
                    }
                }
                if (waited > timeout)
                    throw new TimeoutException("No card at the mouth");
                Thread.Sleep(20);
            }
        }

        /// <summary>Takes a card from the stacker into the channel at the given position.</summary>
        protected bool Feed(Position position)
        {
            if (Stacker.Count == 0 || Jammed)
                return false;
            CardUid = Stacker.Dequeue();
            CardPosition = position;
            CardReturned = position == Position.Mouth;
            return true;
        }

        /// <summary>Moves the card in the channel into the bin.</summary>
        protected bool Capture()
        {
            if (CardPosition == Position.None)
                return false;
            CardPosition = Position.None;
            CardUid = null;
            Bin++;
            return true;
        }

        /// <summary>Reads one request from the line and answers it.</summary>
        protected abstract void Serve();

        public void Dispose()
        {
            _disposed = true;
            Line.Dispose();
        }
    }
}

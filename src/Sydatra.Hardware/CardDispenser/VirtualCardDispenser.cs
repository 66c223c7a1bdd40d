/*
 * Stands in for a dispenser without a device: status is Ready, Reset does nothing, and OutCard
 * pushes null to Cards and returns null. DiscardedCards receives no values. Both subjects complete
 * on Dispose, so subscribers see their streams end.
 */
using System.Reactive.Subjects;

namespace Sydatra.Hardware.CardDispenser
{
    /// <summary>Виртуальный диспенсер карт: выдаёт карты без устройства</summary>
    public sealed class VirtualCardDispenser : HardwareBase, ICardDispenser
    {
        private readonly Subject<int> _discardedCards = new Subject<int>();
        private readonly Subject<string> _cards = new Subject<string>();

        public bool HasCardReader => false;

        public IObservable<int> DiscardedCards => _discardedCards;

        public IObservable<string> Cards => _cards;

        public CardDispenserStatus GetStatus() => CardDispenserStatus.Ready;

        public void Reset()
        {
        }

        public string OutCard()
        {
            _cards.OnNext(null);
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _discardedCards.OnCompleted();
                _cards.OnCompleted();
            }
            base.Dispose(disposing);
        }
    }
}

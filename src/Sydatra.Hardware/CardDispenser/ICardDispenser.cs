/*
 * Card dispenser contract: OutCard issues a card and returns a string, while DiscardedCards and
 * Cards push updates as observable streams.
 */
using System;
using System.Reactive;

namespace Sydatra.Hardware.CardDispenser
{
    public interface ICardDispenser : IHardware, INotificator, IState, IDisposable
    {
        CardDispenserStatus GetStatus();
        void Reset();
        string OutCard();
        bool HasCardReader { get; }
        IObservable<int> DiscardedCards { get; }
        IObservable<string> Cards { get; }
    }
}

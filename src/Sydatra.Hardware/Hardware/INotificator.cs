using System;

namespace Sydatra
{
    /// <summary>
    /// Источник уведомлений
    /// </summary>
    public interface INotificator
    {
        IObservable<Notification> Notifications { get; }
    }
}

/*
 * Owns one notification subject: subclasses feed it through OnNotification and subscribers read it
 * through Notifications. Dispose completes and disposes it once.
 */
using System;
using System.Reactive.Subjects;

namespace Sydatra
{
    /// <summary>
    /// Базовый класс источника уведомлений
    /// </summary>
    public abstract class NotificatorBase : INotificator, IDisposable
    {
        private readonly Subject<Notification> _notifications = new Subject<Notification>();

        public IObservable<Notification> Notifications => _notifications;

        protected void OnNotification(Notification notification) => _notifications.OnNext(notification);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // The flag lets only the first disposing call complete and dispose the subject; a
            // false disposing argument does nothing here.
            if (disposing && !_disposed)
            {
                _disposed = true;
                _notifications.OnCompleted();
                _notifications.Dispose();
            }
        }
    }
}

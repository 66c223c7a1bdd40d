/*
 * Base for devices: it adds to NotificatorBase the forwarding of other sources' notifications into
 * this device's stream, and keeps each subscription until Dispose ends it.
 */
using System;
using System.Collections.Generic;

namespace Sydatra
{
    /// <summary>
    /// Базовый класс устройства
    /// </summary>
    public abstract class HardwareBase : NotificatorBase, IHardware, IState
    {
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>();

        /// <summary>
        /// Пересылает уведомления источника подписчикам устройства
        /// </summary>
        protected void Attach(INotificator source)
        {
            _subscriptions.Add(source.Notifications.Subscribe(OnNotification));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The subscriptions end before base.Dispose completes this device's notification
                // stream.
                _subscriptions.ForEach(s => s.Dispose());
                _subscriptions.Clear();
            }
            base.Dispose(disposing);
        }
    }
}

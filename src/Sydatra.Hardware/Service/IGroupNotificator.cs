/*
 * One observable stream of GroupNotification values.
 */
using System;

namespace Sydatra.Hardware.Service
{
    public interface IGroupNotificator
    {
        IObservable<GroupNotification> Notifications { get; }
    }
}

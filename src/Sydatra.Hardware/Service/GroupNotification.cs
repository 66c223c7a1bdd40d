/*
 * Pairs a Notification with an IGroup. Both are set once in the constructor and exposed read-only,
 * so one object carries the two together.
 */
namespace Sydatra.Hardware.Service
{
    /// <summary>
    /// Уведомление устройства группы
    /// </summary>
    public class GroupNotification
    {
        public GroupNotification(IGroup group, Notification notification)
        {
            Group = group;
            Notification = notification;
        }

        public IGroup Group { get; }

        public Notification Notification { get; }
    }
}

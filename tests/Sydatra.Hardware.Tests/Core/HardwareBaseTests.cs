/*
 * Checks that HardwareBase passes notifications from an attached NotificatorBase on to its own
 * subscribers and stops after Dispose, and that a resource string reads back its text.
 */
using System.Reactive.Linq;
using Sydatra.Hardware.Properties;
using Xunit;

namespace Sydatra.Hardware.Tests.Core
{
    public class HardwareBaseTests
    {
        private sealed class Source : NotificatorBase
        {
            public void Raise(string message) => OnNotification(new Notification(Importance.Medium, message));
        }

        private sealed class Device : HardwareBase
        {
            /// <summary>
            /// Attach makes the device forward the notifications raised by source.
            /// </summary>
            public Device(INotificator source) => Attach(source);
        }

        [Fact]
        public void AttachedSourceNotificationReachesDeviceSubscriber()
        {
            var source = new Source();
            var device = new Device(source);
            var received = new List<string>();
            device.Notifications.Subscribe(n => received.Add(n.Message));

            source.Raise("card");
            device.Dispose();
            // Raised after Dispose, this message must not reach the subscriber.
            source.Raise("after dispose");

            Assert.Equal(new[] { "card" }, received);
        }

        [Fact]
        public void ResourceStringReadsBackItsText()
        {
            Assert.Equal("Взнос", Resources.ADVANCE);
        }
    }
}

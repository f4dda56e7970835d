/*
 * Declares a sealed notification type that adds no behavior; its constructor only passes context,
 * product and id to the base class.
 */
using VelriVia;

namespace NativeInterop
{
    sealed class Notification : NotificationBase, INotificationMessage, INotification
    {
        public Notification(IClientContext context, ClientProduct product, uint notificationId) : base(context, product, notificationId) { }
    }
}

/*
 * Event data for a toast: the message text and its Notification.Wpf notification type.
 */
using System;
using Notification.Wpf;

namespace rensatro.Models.Events
{
    public class ToastNotificationEventArgs : EventArgs
    {
        public string Message { get; set; }
        public NotificationType NotificationType { get; set; }
    }
}

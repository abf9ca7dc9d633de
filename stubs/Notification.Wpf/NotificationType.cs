// Stand-in for Notification.Wpf's NotificationType: the kinds of toast that src shows.
namespace Notification.Wpf
{
    public enum NotificationType
    {
        Information,
        Success,
        Warning,
        Error
    }
}

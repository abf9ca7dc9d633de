// Stand-in for Notification.Wpf's NotificationArea: a panel, found by its x:Name, in which toasts stack up.
using System.Windows;
using System.Windows.Controls;

namespace Notification.Wpf.Controls
{
    public class NotificationArea : StackPanel
    {
        internal static readonly List<NotificationArea> Areas = new();

        public NotificationArea()
        {
            HorizontalAlignment = HorizontalAlignment.Right;
            VerticalAlignment = VerticalAlignment.Bottom;
            Margin = new Thickness(10);
            Loaded += (_, _) => Areas.Add(this);
            Unloaded += (_, _) => Areas.Remove(this);
        }
    }
}

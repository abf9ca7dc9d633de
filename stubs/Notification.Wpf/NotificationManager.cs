// Stand-in for Notification.Wpf's NotificationManager: shows a message as a small coloured box in the
// NotificationArea of the given name for a few seconds, or in a small window of its own where no such area is shown.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Notification.Wpf.Controls;

namespace Notification.Wpf
{
    public class NotificationManager
    {
        private static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(5);

        public void Show(string message, NotificationType type, string areaName = "")
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var toast = new Border
                {
                    Background = Brush(type),
                    Padding = new Thickness(12, 8, 12, 8),
                    Margin = new Thickness(0, 4, 0, 0),
                    MaxWidth = 350,
                    Child = new TextBlock { Text = message, Foreground = Brushes.White, TextWrapping = TextWrapping.Wrap }
                };

                var area = NotificationArea.Areas.LastOrDefault(a => a.Name == areaName);
                Action close;
                if (area != null)
                {
                    area.Children.Add(toast);
                    close = () => area.Children.Remove(toast);
                }
                else
                {
                    var workArea = SystemParameters.WorkArea;
                    var window = new Window
                    {
                        Content = toast,
                        SizeToContent = SizeToContent.WidthAndHeight,
                        WindowStyle = WindowStyle.None,
                        ResizeMode = ResizeMode.NoResize,
                        ShowInTaskbar = false,
                        ShowActivated = false,
                        Topmost = true
                    };
                    window.Loaded += (_, _) =>
                    {
                        window.Left = workArea.Right - window.ActualWidth - 10;
                        window.Top = workArea.Bottom - window.ActualHeight - 10;
                    };
                    window.Show();
                    close = window.Close;
                }

                // A click or the end of the show time closes it, whichever comes first.
                var timer = new DispatcherTimer { Interval = ShowTime };
                void End() { if (!timer.IsEnabled) return; timer.Stop(); close(); }
                timer.Tick += (_, _) => End();
                toast.MouseLeftButtonUp += (_, _) => End();
                timer.Start();
            });
        }

        private static Brush Brush(NotificationType type) => type switch
        {
            NotificationType.Success => Brushes.SeaGreen,
            NotificationType.Warning => Brushes.DarkOrange,
            NotificationType.Error => Brushes.Firebrick,
            _ => Brushes.SteelBlue
        };
    }
}

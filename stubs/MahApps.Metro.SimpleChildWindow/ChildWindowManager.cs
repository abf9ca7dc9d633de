// Stand-in for MahApps.Metro.SimpleChildWindow's ChildWindowManager: shows a child window's content in a plain modal window.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MahApps.Metro.SimpleChildWindow
{
    public static class ChildWindowManager
    {
        public enum OverlayFillBehavior
        {
            FullWindow
        }

        public static Task ShowChildWindowAsync(this Window window, ChildWindow dialog, OverlayFillBehavior overlayFillBehavior = OverlayFillBehavior.FullWindow)
        {
            return Show<object>(window, dialog);
        }

        public static Task<T> ShowChildWindowAsync<T>(this Window window, ChildWindow dialog, OverlayFillBehavior overlayFillBehavior = OverlayFillBehavior.FullWindow)
        {
            return Show<T>(window, dialog);
        }

        /// <summary>The container is where the real library lays the child over; here the child gets its own window all the same.</summary>
        public static Task<T> ShowChildWindowAsync<T>(this Window window, ChildWindow dialog, Panel container)
        {
            return Show<T>(window, dialog);
        }

        /// <summary>
        /// Completes when the window closes. The end is posted through the dispatcher, so a result that the child sets
        /// right after its Close() still counts.
        /// </summary>
        private static async Task<T> Show<T>(Window window, ChildWindow dialog)
        {
            var closed = new TaskCompletionSource<bool>();
            var host = new Window
            {
                Content = dialog,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            host.SetBinding(Window.TitleProperty, new Binding(nameof(ChildWindow.Title)) { Source = dialog });
            if (window != null && window.IsVisible)
            {
                host.Owner = window;
                host.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                host.MaxWidth = window.ActualWidth;
                host.MaxHeight = window.ActualHeight;
            }

            host.Closed += (sender, e) => host.Dispatcher.BeginInvoke(new Action(() =>
            {
                host.Content = null;
                dialog.Host = null;
                dialog.RaiseEvent(new RoutedEventArgs(ChildWindow.ClosingFinishedEvent));
                closed.SetResult(true);
            }));
            dialog.Host = host;
            host.ShowDialog();
            await closed.Task;

            return dialog.ChildWindowResult is T result ? result : default;
        }
    }
}

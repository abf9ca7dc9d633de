// Stand-in for MahApps.Metro.SimpleChildWindow's ChildWindow: content that ChildWindowManager shows in a plain modal window.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/simplechildwindow", "MahApps.Metro.SimpleChildWindow")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/simplechildwindow", "simpleChildWindow")]

namespace MahApps.Metro.SimpleChildWindow
{
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(object), typeof(ChildWindow));

        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register(nameof(ShowCloseButton), typeof(bool), typeof(ChildWindow), new PropertyMetadata(false));

        public static readonly RoutedEvent ClosingFinishedEvent =
            EventManager.RegisterRoutedEvent(nameof(ClosingFinished), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ChildWindow));

        public object Title
        {
            get => GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool ShowCloseButton
        {
            get => (bool)GetValue(ShowCloseButtonProperty);
            set => SetValue(ShowCloseButtonProperty, value);
        }

        /// <summary>Raised once the window that showed this child has closed.</summary>
        public event RoutedEventHandler ClosingFinished
        {
            add => AddHandler(ClosingFinishedEvent, value);
            remove => RemoveHandler(ClosingFinishedEvent, value);
        }

        /// <summary>What ShowChildWindowAsync returns.</summary>
        public object ChildWindowResult { get; protected set; }

        /// <summary>The plain window this child is shown in, while it is open.</summary>
        internal Window Host { get; set; }

        public void Close()
        {
            Host?.Close();
        }
    }
}

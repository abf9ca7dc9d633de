// Stand-in for MahApps.Metro's MetroWindow: a plain WPF window.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "mah")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty RightWindowCommandsProperty =
            DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow));

        public MetroWindow()
        {
            Loaded += (sender, e) => ShowRightWindowCommands();
        }

        public WindowCommands RightWindowCommands
        {
            get => (WindowCommands)GetValue(RightWindowCommandsProperty);
            set => SetValue(RightWindowCommandsProperty, value);
        }

        /// <summary>True while a dialog of DialogManager is open on this window.</summary>
        public bool IsAnyDialogOpen => OpenDialogs > 0;

        internal int OpenDialogs { get; set; }

        /// <summary>
        /// A plain window has no title bar to hold the commands, so they go on a row above the content, on the right.
        /// </summary>
        private void ShowRightWindowCommands()
        {
            if (RightWindowCommands == null || RightWindowCommands.Parent != null)
            {
                return;
            }

            object content = Content;
            Content = null;
            var panel = new DockPanel();
            DockPanel.SetDock(RightWindowCommands, Dock.Top);
            RightWindowCommands.HorizontalAlignment = HorizontalAlignment.Right;
            panel.Children.Add(RightWindowCommands);
            panel.Children.Add(new ContentPresenter { Content = content });
            Content = panel;
        }
    }
}

using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace rensatro
{
    /// <summary>
    /// The main window: the navigation tree on the left, the panel of the selected item on the right.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A navigation item carries the panel it shows in its Tag.
        /// </summary>
        private void NavigationTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue is TreeViewItem { Tag: FrameworkElement panel })
            {
                MainContent.Content = panel;
            }
        }
    }
}

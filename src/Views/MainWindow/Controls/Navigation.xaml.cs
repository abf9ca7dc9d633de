using System.Windows.Controls;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The navigation tree of the main window. The main window shows the panel named by the Tag of
    /// the selected item; the other views select items by name to switch panels.
    /// </summary>
    public partial class Navigation : UserControl
    {
        public Navigation()
        {
            InitializeComponent();
        }
    }
}

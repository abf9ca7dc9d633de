// Stand-in for MahApps.Metro's WindowCommands: the buttons a MetroWindow shows beside its title.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class WindowCommands : ItemsControl
    {
    }
}

// Stand-in for MahApps.Metro's FlipView and TransitioningContentControl: plain WPF list and content controls.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class FlipView : ListBox
    {
    }

    public class TransitioningContentControl : ContentControl
    {
    }
}

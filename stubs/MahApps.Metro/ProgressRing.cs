// Stand-in for MahApps.Metro's ProgressRing and MetroProgressBar: plain WPF progress bars.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>A busy indicator: an indeterminate progress bar while IsActive.</summary>
    public class ProgressRing : ProgressBar
    {
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(ProgressRing),
                new PropertyMetadata(true, (d, e) => ((ProgressRing)d).IsIndeterminate = (bool)e.NewValue));

        public ProgressRing()
        {
            IsIndeterminate = true;
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }

    public class MetroProgressBar : ProgressBar
    {
    }
}

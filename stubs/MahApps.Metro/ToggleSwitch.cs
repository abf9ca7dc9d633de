// Stand-in for MahApps.Metro's ToggleSwitch: a check box whose state is IsOn.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class ToggleSwitch : CheckBox
    {
        public static readonly DependencyProperty IsOnProperty =
            DependencyProperty.Register(nameof(IsOn), typeof(bool), typeof(ToggleSwitch),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((ToggleSwitch)d).IsChecked = (bool)e.NewValue));

        public bool IsOn
        {
            get => (bool)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            IsOn = true;
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            IsOn = false;
        }
    }
}

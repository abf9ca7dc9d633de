// Stand-in for MahApps.Metro's TextBoxHelper: the attached ClearTextButton flag, kept as set.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty ClearTextButtonProperty =
            DependencyProperty.RegisterAttached("ClearTextButton", typeof(bool), typeof(TextBoxHelper), new PropertyMetadata(false));

        public static bool GetClearTextButton(DependencyObject element) => (bool)element.GetValue(ClearTextButtonProperty);

        public static void SetClearTextButton(DependencyObject element, bool value) => element.SetValue(ClearTextButtonProperty, value);
    }
}

// Stand-in for MahApps.Metro's NumericUpDown: a text box that keeps the number typed into it as Value.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class NumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double?), typeof(NumericUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(NumericUpDown), new PropertyMetadata(double.MinValue));

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (double.TryParse(Text, out double value))
            {
                Value = Math.Max(value, Minimum);
            }
        }

        /// <summary>The text is rewritten only when it does not already read as the new value, so typing is not disturbed.</summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (NumericUpDown)d;
            var value = (double?)e.NewValue;
            if (!double.TryParse(control.Text, out double shown) || shown != value)
            {
                control.Text = value?.ToString();
            }
        }
    }
}

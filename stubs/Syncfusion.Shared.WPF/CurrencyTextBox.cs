// Stand-in for Syncfusion.Windows.Shared (Syncfusion.Shared.WPF): a text box for money amounts.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Shared
{
    public class CurrencyTextBox : TextBox
    {
        public static readonly DependencyProperty CurrencySymbolProperty =
            DependencyProperty.Register(nameof(CurrencySymbol), typeof(string), typeof(CurrencyTextBox), new PropertyMetadata(string.Empty));

        /// <summary>
        /// In this stub CurrencySymbol is only stored and never changes the text shown, unlike
        /// Syncfusion's CurrencyTextBox, which shows its value formatted with the symbol.
        /// </summary>
        public string CurrencySymbol
        {
            get => (string)GetValue(CurrencySymbolProperty);
            set => SetValue(CurrencySymbolProperty, value);
        }
    }
}

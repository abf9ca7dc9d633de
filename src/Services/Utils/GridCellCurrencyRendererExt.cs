/*
 * Subclasses the Syncfusion currency cell renderer so that both the display TextBlock and the
 * CurrencyTextBox editor get their currency symbol from a binding whose converter returns the
 * binding culture's currency symbol.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Controls;
using Syncfusion.Windows.Shared;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Cells;

namespace rensatro.Services.Utils
{
    public class GridCellCurrencyRendererExt : GridCellCurrencyRenderer
    {
        public override void OnInitializeDisplayElement(DataColumnBase dataColumn, TextBlock uiElement, object dataContext)
        {
            base.OnInitializeDisplayElement(dataColumn, uiElement, dataContext);

            // The binding has no path, so it tracks the element's data context; the converter
            // ignores that value and reads only the culture WPF passes in.
            var binding = new Binding()
            {
                Converter = new CurrencyConverter()
            };
            uiElement.SetBinding(CurrencyTextBox.CurrencySymbolProperty, binding);
        }

        public override void OnInitializeEditElement(DataColumnBase dataColumn, CurrencyTextBox uiElement, object dataContext)
        {
            base.OnInitializeEditElement(dataColumn, uiElement, dataContext);

            var binding = new Binding()
            {
                Converter = new CurrencyConverter()
            };
            uiElement.SetBinding(CurrencyTextBox.CurrencySymbolProperty, binding);
        }
    }

    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For a culture such as fr-FR this yields the euro sign, whatever the cell's value is.
            return culture.NumberFormat.CurrencySymbol;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way only; any attempt to convert back throws.
            throw new NotSupportedException();
        }
    }
}

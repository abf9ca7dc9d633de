// Stand-in for Syncfusion.UI.Xaml.Grid.Cells.GridCellCurrencyRenderer (Syncfusion.SfGrid.WPF):
// shows and edits a money value of a record.
using System.Windows.Controls;
using System.Windows.Data;
using Syncfusion.Windows.Shared;

namespace Syncfusion.UI.Xaml.Grid.Cells
{
    public class GridCellCurrencyRenderer
    {
        /// <summary>Shows the column's value as a currency amount.</summary>
        public virtual void OnInitializeDisplayElement(DataColumnBase dataColumn, TextBlock uiElement, object dataContext)
        {
            uiElement.SetBinding(TextBlock.TextProperty, new Binding(dataColumn.GridColumn.MappingName) { Source = dataContext, StringFormat = "C" });
        }

        /// <summary>Binds the editor to the column's value.</summary>
        public virtual void OnInitializeEditElement(DataColumnBase dataColumn, CurrencyTextBox uiElement, object dataContext)
        {
            uiElement.SetBinding(TextBox.TextProperty, new Binding(dataColumn.GridColumn.MappingName) { Source = dataContext, Mode = BindingMode.TwoWay });
        }
    }
}

// Stand-in for Syncfusion.UI.Xaml.Grid.RowFilter (Syncfusion.SfGrid.WPF): the editors of the
// filter row. One renderer serves every filter cell of its kind; the Current* members refer to
// the cell it is working on.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Syncfusion.UI.Xaml.Grid.RowFilter
{
    /// <summary>A cell of the filter row.</summary>
    public class GridFilterRowCell
    {
        internal GridFilterRowCell(DataColumnBase dataColumn)
        {
            DataColumn = dataColumn;
        }

        public DataColumnBase DataColumn { get; }
    }

    public abstract class GridFilterRowCellRenderer
    {
        #region Properties
        public SfDataGrid DataGrid { get; private set; }
        /// <summary>The editor of the current filter cell.</summary>
        public FrameworkElement CurrentCellRendererElement { get; private set; }
        public RowColumnIndex CurrentCellIndex { get; private set; }
        public GridFilterRowCell FilterRowCell { get; private set; }
        #endregion

        #region Overridable
        /// <summary>Whether the grid acts on a key typed in the editor; it acts on Enter, which applies the filter.</summary>
        protected internal virtual bool ShouldGridTryToHandleKeyDown(KeyEventArgs e)
        {
            return e.Key == Key.Enter;
        }

        /// <summary>An empty editor shows the column's first filter value.</summary>
        protected internal virtual void OnEditElementLoaded(object sender, RoutedEventArgs e)
        {
            var column = FilterRowCell.DataColumn.GridColumn;
            if (sender is TextBox editor && string.IsNullOrEmpty(editor.Text) && column.FilterPredicates.Count > 0)
            {
                editor.Text = column.FilterPredicates[0].FilterValue?.ToString();
            }
        }

        protected internal virtual void OnEditElementLostFocus(object sender, RoutedEventArgs e)
        {
            DataGrid.RaiseCurrentCellEndEdit();
        }
        #endregion

        /// <summary>Applies the editor's text as the column's filter, if it changed since last applied.</summary>
        protected void RaiseCurrentCellValueChangedEvent(SfDataGrid dataGrid, DataColumnBase dataColumn)
        {
            string text = (CurrentCellRendererElement as TextBox)?.Text ?? string.Empty;
            if (text == dataColumn.AppliedFilterText)
            {
                return;
            }
            dataColumn.AppliedFilterText = text;
            dataGrid.ApplyFilterRow(dataColumn.GridColumn, text.Length == 0 ? null : CreatePredicate(text));
        }

        internal abstract FilterPredicate CreatePredicate(string text);

        /// <summary>Wires a filter row editor of the grid to this renderer.</summary>
        internal void Attach(SfDataGrid dataGrid, TextBox editor, DataColumnBase dataColumn)
        {
            void MakeCurrent()
            {
                DataGrid = dataGrid;
                CurrentCellRendererElement = editor;
                FilterRowCell = new GridFilterRowCell(dataColumn);
                CurrentCellIndex = new RowColumnIndex(1, dataColumn.ColumnIndex);
            }

            editor.Loaded += (s, e) =>
            {
                MakeCurrent();
                OnEditElementLoaded(s, e);
                dataColumn.AppliedFilterText = editor.Text;
            };
            editor.GotKeyboardFocus += (s, e) =>
            {
                MakeCurrent();
                editor.IsReadOnly = !dataGrid.RaiseCurrentCellBeginEdit(CurrentCellIndex, dataColumn.GridColumn);
            };
            editor.PreviewKeyDown += (s, e) =>
            {
                MakeCurrent();
                if (ShouldGridTryToHandleKeyDown(e) && e.Key == Key.Enter)
                {
                    RaiseCurrentCellValueChangedEvent(dataGrid, dataColumn);
                    e.Handled = true;
                }
            };
            editor.LostFocus += (s, e) =>
            {
                MakeCurrent();
                OnEditElementLostFocus(s, e);
            };
        }
    }

    /// <summary>Text filter: keeps the records whose value contains the text.</summary>
    public class GridFilterRowTextBoxRenderer : GridFilterRowCellRenderer
    {
        internal override FilterPredicate CreatePredicate(string text)
        {
            return new FilterPredicate { FilterType = FilterType.Contains, FilterValue = text };
        }
    }

    /// <summary>Number filter: keeps the records whose value equals the number.</summary>
    public class GridFilterRowNumericRenderer : GridFilterRowCellRenderer
    {
        internal override FilterPredicate CreatePredicate(string text)
        {
            object value = double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out double number) ? number : text;
            return new FilterPredicate { FilterType = FilterType.Equals, FilterValue = value };
        }
    }
}

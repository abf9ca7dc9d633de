// Stand-in for Syncfusion.UI.Xaml.Grid (Syncfusion.SfGrid.WPF): the part of the grid that lays
// out rows and cells. Here it is a WPF DataGrid inside the SfDataGrid.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Syncfusion.UI.Xaml.Grid
{
    public class VisualContainer : DataGrid
    {
        private readonly SfDataGrid owner;

        internal VisualContainer(SfDataGrid owner)
        {
            this.owner = owner;
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            HeadersVisibility = DataGridHeadersVisibility.Column;
            SelectionUnit = DataGridSelectionUnit.FullRow;
            SelectionMode = DataGridSelectionMode.Single;
        }

        /// <summary>
        /// The cell under a point of this container: row 0 is the header, row 1 the filter row
        /// when shown, then the records. Empty when no cell is there; with allowOutOfRange, a
        /// point on a row but past its cells gives the row's last column.
        /// </summary>
        public RowColumnIndex PointToCellRowColumnIndex(Point point, bool allowOutOfRange)
        {
            var hit = InputHitTest(point) as DependencyObject;
            if (hit == null)
            {
                return RowColumnIndex.Empty;
            }

            var header = GridHelper.FindAncestor<DataGridColumnHeader>(hit);
            if (header != null)
            {
                int row = GridHelper.FindAncestor<TextBox>(hit) != null ? 1 : 0;
                return header.Column == null ? RowColumnIndex.Empty : new RowColumnIndex(row, header.Column.DisplayIndex);
            }

            var dataRow = GridHelper.FindAncestor<DataGridRow>(hit);
            if (dataRow == null)
            {
                return RowColumnIndex.Empty;
            }
            var cell = GridHelper.FindAncestor<DataGridCell>(hit);
            if (cell == null && !(allowOutOfRange && Columns.Count > 0))
            {
                return RowColumnIndex.Empty;
            }
            return new RowColumnIndex(owner.HeaderRowCount + dataRow.GetIndex(), cell?.Column.DisplayIndex ?? Columns.Count - 1);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new VirtualizingCellsControl();
        }
    }

    /// <summary>A row of the grid.</summary>
    public class VirtualizingCellsControl : DataGridRow
    {
    }

    /// <summary>The element of a data cell; SfDataGrid.CellStyle applies to it.</summary>
    public class GridCell : ContentControl
    {
    }

    /// <summary>A row that the grid has laid out: its row index and record.</summary>
    public class DataRowBase
    {
        internal DataRowBase(int rowIndex, object rowData)
        {
            RowIndex = rowIndex;
            RowData = rowData;
        }

        public int RowIndex { get; }
        public object RowData { get; }
    }

    /// <summary>Keeps track of the rows the grid has laid out.</summary>
    public class RowGenerator
    {
        private readonly SfDataGrid grid;

        internal RowGenerator(SfDataGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>The rows that exist on screen now (the grid virtualizes the others).</summary>
        public List<DataRowBase> Items => GridHelper.FindDescendants<DataGridRow>(grid.Container)
            .Select(row => new DataRowBase(grid.HeaderRowCount + row.GetIndex(), row.Item))
            .ToList();
    }

    /// <summary>A text column of the inner DataGrid whose cell text sits in a GridCell.</summary>
    internal class ShownColumn : DataGridTextColumn
    {
        private readonly SfDataGrid owner;

        internal ShownColumn(SfDataGrid owner)
        {
            this.owner = owner;
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            return new GridCell { Content = base.GenerateElement(cell, dataItem), Style = owner.CellStyle };
        }
    }
}

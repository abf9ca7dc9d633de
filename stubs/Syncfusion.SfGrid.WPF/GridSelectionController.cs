// Stand-in for Syncfusion.UI.Xaml.Grid.GridSelectionController (Syncfusion.SfGrid.WPF): turns
// pointer and key input into the grid's row selection.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Syncfusion.UI.Xaml.Grid
{
    /// <summary>A selected row: its row index and record.</summary>
    public class GridRowInfo
    {
        public GridRowInfo(int rowIndex, object rowData)
        {
            RowIndex = rowIndex;
            RowData = rowData;
        }

        public int RowIndex { get; }
        public object RowData { get; }
    }

    public class GridSelectionController
    {
        #region Fields
        private int suspendCount;
        private int anchorRowIndex = -1;
        #endregion

        public GridSelectionController(SfDataGrid dataGrid)
        {
            DataGrid = dataGrid;
        }

        #region Properties
        public SfDataGrid DataGrid { get; }

        /// <summary>The selected rows, kept in step with DataGrid.SelectedItems.</summary>
        public List<GridRowInfo> SelectedRows { get; } = new List<GridRowInfo>();

        /// <summary>Where the last pointer press went down.</summary>
        public RowColumnIndex PressedRowColumnIndex { get; protected internal set; } = RowColumnIndex.Empty;
        #endregion

        #region Input
        /// <summary>
        /// A plain press on a record that is not selected selects only it. A press on a selected
        /// record, and Ctrl or Shift presses, are settled on release.
        /// </summary>
        protected internal virtual void ProcessPointerPressed(MouseButtonEventArgs args, RowColumnIndex rowColumnIndex)
        {
            object record = SelectionHelper.GetRecordAtRowIndex(DataGrid, rowColumnIndex.RowIndex);
            if (record == null || DataGrid.SelectionMode == GridSelectionMode.None || SelectionHelper.CheckControlKeyPressed() || SelectionHelper.CheckShiftKeyPressed())
            {
                return;
            }
            if (!DataGrid.SelectedItems.Contains(record))
            {
                SelectOnly(rowColumnIndex.RowIndex, record);
            }
        }

        /// <summary>
        /// In Extended mode Shift selects from the last clicked row to this one and Ctrl toggles
        /// the row; otherwise a left release leaves only this record selected.
        /// </summary>
        protected internal virtual void ProcessPointerReleased(MouseButtonEventArgs args, RowColumnIndex rowColumnIndex)
        {
            object record = SelectionHelper.GetRecordAtRowIndex(DataGrid, rowColumnIndex.RowIndex);
            if (record == null || DataGrid.SelectionMode == GridSelectionMode.None)
            {
                return;
            }
            bool extended = DataGrid.SelectionMode == GridSelectionMode.Extended;
            if (extended && SelectionHelper.CheckShiftKeyPressed() && anchorRowIndex >= 0)
            {
                if (DataGrid.RaiseSelectionChanging())
                {
                    SelectRows(anchorRowIndex, rowColumnIndex.RowIndex);
                }
                return;
            }
            if (extended && SelectionHelper.CheckControlKeyPressed())
            {
                if (DataGrid.RaiseSelectionChanging() && !DataGrid.SelectedItems.Remove(record))
                {
                    DataGrid.SelectedItems.Add(record);
                }
                anchorRowIndex = rowColumnIndex.RowIndex;
                return;
            }
            if (args.ChangedButton == MouseButton.Left && (DataGrid.SelectedItems.Count != 1 || !DataGrid.SelectedItems.Contains(record)))
            {
                SelectOnly(rowColumnIndex.RowIndex, record);
            }
            anchorRowIndex = rowColumnIndex.RowIndex;
        }

        /// <summary>
        /// Tab moves to the next cell (the inner grid's own Tab handling does the move). Other
        /// keys are left to the inner grid, which moves the current cell and selection.
        /// </summary>
        protected internal virtual void ProcessKeyDown(KeyEventArgs args)
        {
            if (args.Key != Key.Tab || args.InputSource == null)
            {
                return;
            }
            var tab = new KeyEventArgs(args.KeyboardDevice, args.InputSource, args.Timestamp, Key.Tab) { RoutedEvent = Keyboard.KeyDownEvent };
            (Keyboard.FocusedElement as UIElement ?? DataGrid.Container).RaiseEvent(tab);
            args.Handled = tab.Handled;
        }
        #endregion

        #region Selection
        /// <summary>Selects the records between two row indexes (either order); nothing in None or Single mode.</summary>
        public virtual void SelectRows(int startRowIndex, int endRowIndex)
        {
            if (startRowIndex > endRowIndex)
            {
                (startRowIndex, endRowIndex) = (endRowIndex, startRowIndex);
            }
            if (DataGrid.SelectionMode != GridSelectionMode.Extended)
            {
                return;
            }
            SuspendUpdates();
            SelectedRows.Clear();
            DataGrid.SelectedItems.Clear();
            for (int i = startRowIndex; i <= endRowIndex; i++)
            {
                object record = SelectionHelper.GetRecordAtRowIndex(DataGrid, i);
                if (record != null)
                {
                    SelectedRows.Add(GetGridSelectedRow(i));
                    DataGrid.SelectedItems.Add(record);
                }
            }
            ResumeUpdates();
        }

        /// <summary>
        /// Clears the selection; exceptCurrentRow keeps the record of the current cell selected,
        /// resetCurrentCell also clears the current cell.
        /// </summary>
        public virtual void ClearSelections(bool exceptCurrentRow, bool resetCurrentCell)
        {
            object keep = exceptCurrentRow ? DataGrid.Container.CurrentItem : null;
            SuspendUpdates();
            SelectedRows.Clear();
            DataGrid.SelectedItems.Clear();
            if (keep != null && DataGrid.RowIndexOf(keep) >= 0)
            {
                SelectedRows.Add(GetGridSelectedRow(DataGrid.RowIndexOf(keep)));
                DataGrid.SelectedItems.Add(keep);
            }
            if (resetCurrentCell)
            {
                DataGrid.Container.CurrentCell = new DataGridCellInfo();
            }
            ResumeUpdates();
        }

        protected GridRowInfo GetGridSelectedRow(int rowIndex)
        {
            return new GridRowInfo(rowIndex, SelectionHelper.GetRecordAtRowIndex(DataGrid, rowIndex));
        }

        /// <summary>Until the matching ResumeUpdates, changes to SelectedItems are not mirrored.</summary>
        protected void SuspendUpdates()
        {
            suspendCount++;
        }

        protected void ResumeUpdates()
        {
            if (suspendCount > 0 && --suspendCount == 0)
            {
                DataGrid.UpdateSelectionState();
            }
        }
        #endregion

        #region Called by the grid
        internal void OnSelectedItemsChanged()
        {
            if (suspendCount > 0 || DataGrid.SelectedItems == null)
            {
                return;
            }
            SelectedRows.Clear();
            foreach (object record in DataGrid.SelectedItems)
            {
                SelectedRows.Add(new GridRowInfo(DataGrid.RowIndexOf(record), record));
            }
            DataGrid.UpdateSelectionState();
        }

        /// <summary>Takes over a selection the inner grid made from the keyboard.</summary>
        internal void TakeSelection(List<object> records)
        {
            SuspendUpdates();
            DataGrid.SelectedItems.Clear();
            records.ForEach(DataGrid.SelectedItems.Add);
            ResumeUpdates();
            OnSelectedItemsChanged();
        }

        private void SelectOnly(int rowIndex, object record)
        {
            if (!DataGrid.RaiseSelectionChanging())
            {
                return;
            }
            SuspendUpdates();
            SelectedRows.Clear();
            DataGrid.SelectedItems.Clear();
            SelectedRows.Add(new GridRowInfo(rowIndex, record));
            DataGrid.SelectedItems.Add(record);
            ResumeUpdates();
            anchorRowIndex = rowIndex;
        }
        #endregion
    }
}

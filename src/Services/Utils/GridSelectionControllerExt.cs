/*
 * Replaces the grid's mouse and keyboard selection handling. Without modifiers, a right press, or
 * any press when the grid is a drag source, selects just the row under the pointer unless that row
 * is already selected, so an existing multi-row selection survives the press. On release, Shift
 * selects the range from the pressed row through SelectRows, Ctrl toggles the row in
 * SelectedItems, and a left release on a drag source collapses the selection to that row. Enter
 * reaches the base as Tab, and Ctrl+A selects every data row. Rows 0 and 1 go straight to the base
 * handler, and any exception also falls back to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace rensatro.Services.Utils
{
    public class GridSelectionControllerExt : GridSelectionController
    {
        private bool IsDragSource { get; set; }
        /// <summary>
        /// Kept as the grid given to the constructor; SelectRows uses it alongside the base
        /// DataGrid property.
        /// </summary>
        private readonly SfDataGrid datagrid;

        public GridSelectionControllerExt(SfDataGrid dataGrid, bool isDragSource = false)
            : base(dataGrid)
        {
            datagrid = dataGrid;
            IsDragSource = isDragSource;

            // The overrides call Contains, Add and Remove on SelectedItems without null checks, so
            // a collection is ensured here.
            if (this.DataGrid.SelectedItems == null)
            {
                this.DataGrid.SelectedItems = new System.Collections.ObjectModel.ObservableCollection<object>();
            }
        }

        protected override void ProcessPointerPressed(MouseButtonEventArgs args, Syncfusion.UI.Xaml.ScrollAxis.RowColumnIndex rowColumnIndex)
        {
            try
            {
                // The first two rows (index 0 and 1) keep the base behaviour.
                if (rowColumnIndex.RowIndex <= 1)
                {
                    base.ProcessPointerPressed(args, rowColumnIndex);
                    return;
                }
                // With Shift or Ctrl held, the whole press goes to the base handler; the custom
                // path covers only unmodified right presses or presses on a drag source.
                if ((this.IsDragSource || args.ChangedButton == MouseButton.Right) && !SelectionHelper.CheckShiftKeyPressed() && !SelectionHelper.CheckControlKeyPressed())
                {
                    var record = this.GetSelectedRow(args);
                    if (record == null)
                    {
                        base.ProcessPointerPressed(args, rowColumnIndex);
                        return;
                    }
                    // Pressing an already selected row leaves the selection to the base handler
                    // rather than collapsing it, so several rows stay selected for a drag or
                    // context menu.
                    if (this.DataGrid.SelectedItems.Contains(record.RowData))
                    {
                        base.ProcessPointerPressed(args, rowColumnIndex);
                        return;
                    }
                    // Otherwise the selection is cleared and only this row's data is selected,
                    // without calling the base handler.
                    this.DataGrid.SelectionController.ClearSelections(false, true);
                    this.DataGrid.SelectedItem = record.RowData;
                }
                else
                {
                    base.ProcessPointerPressed(args, rowColumnIndex);
                }
            }
            catch (Exception)
            {
                base.ProcessPointerPressed(args, rowColumnIndex);
            }

        }

        protected override void ProcessPointerReleased(MouseButtonEventArgs args, RowColumnIndex rowColumnIndex)
        {
            try
            {
                if (rowColumnIndex.RowIndex <= 1)
                {
                    base.ProcessPointerReleased(args, rowColumnIndex);
                    return;
                }
                // Shift-release selects from the pressed row to this one, e.g. pressed on 3 and
                // released on 7 selects rows 3 to 7; a press on row 0 or 1 selects nothing, and
                // the base handler is never called.
                if (SelectionHelper.CheckShiftKeyPressed())
                {
                    if (this.PressedRowColumnIndex.RowIndex > 1)
                    {
                        this.SelectRows(this.PressedRowColumnIndex.RowIndex, rowColumnIndex.RowIndex);
                    }
                    return;
                }
                if (SelectionHelper.CheckControlKeyPressed())
                {
                    var record = this.GetSelectedRow(args);
                    if (record == null)
                    {
                        base.ProcessPointerReleased(args, rowColumnIndex);
                        return;
                    }
                    // Ctrl-release adds an unselected row; a selected row is removed only on the
                    // left button, so Ctrl with a right click never deselects.
                    if (!this.DataGrid.SelectedItems.Contains(record.RowData))
                    {
                        this.DataGrid.SelectedItems.Add(record.RowData);
                    }
                    else if (args.ChangedButton == MouseButton.Left)
                    {
                        this.DataGrid.SelectedItems.Remove(record.RowData);
                    }
                    return;
                }
                else
                {
                    // A plain right release does nothing, since the press already set the
                    // selection.
                    if (args.ChangedButton == MouseButton.Right)
                    {
                        return;
                    }
                    if (this.IsDragSource)
                    {
                        var record = this.GetSelectedRow(args);
                        if (record == null)
                        {
                            base.ProcessPointerReleased(args, rowColumnIndex);
                            return;
                        }
                        // When this row is the only selection, the base handler runs; when several
                        // rows are selected, releasing without a drag collapses the selection to
                        // this row.
                        if (this.DataGrid.SelectedItems.Contains(record.RowData) && this.DataGrid.SelectedItems.Count == 1)
                        {
                            base.ProcessPointerReleased(args, rowColumnIndex);
                            return;
                        }
                        this.DataGrid.SelectionController.ClearSelections(false, true);
                        this.DataGrid.SelectedItem = record.RowData;

                    }
                    else
                    {
                        base.ProcessPointerReleased(args, rowColumnIndex);
                    }
                }
            }
            catch (Exception)
            {
                base.ProcessPointerReleased(args, rowColumnIndex);
            }

        }


        protected override void ProcessKeyDown(KeyEventArgs args)
        {
            try
            {
                if (args.Key == Key.Enter)
                {
                    // Enter is replayed to the base as Tab with the same device, source, timestamp
                    // and routed event, and its Handled state is copied back, so Enter moves
                    // through cells the way Tab does.
                    var eventArgs = new KeyEventArgs(args.KeyboardDevice, args.InputSource, args.Timestamp, Key.Tab)
                    {
                        RoutedEvent = args.RoutedEvent
                    };
                    base.ProcessKeyDown(eventArgs);
                    args.Handled = eventArgs.Handled;
                }
                else if (Keyboard.IsKeyDown(Key.A) && SelectionHelper.CheckControlKeyPressed())
                {
                    // Keyboard.IsKeyDown reads the live key state rather than args.Key; the
                    // selection is cleared and then rebuilt from row 1 to the last data row
                    // through SelectRows.
                    this.DataGrid.SelectionController.ClearSelections(false, true);
                    this.DataGrid.SelectRows(1, SelectionHelper.GetLastDataRowIndex(this.DataGrid));
                }
                else
                {
                    base.ProcessKeyDown(args);
                }
            }
            catch (Exception)
            {
                base.ProcessKeyDown(args);
            }

        }

        /// <summary>
        /// Negative indices abort, a reversed range is swapped so (9, 4) becomes 4 to 9, and None
        /// or Single selection mode ignores the call.
        /// </summary>
        public override void SelectRows(int startRowIndex, int endRowIndex)
        {
            try
            {
                if (startRowIndex < 0 || endRowIndex < 0)
                {
                    return;
                }
                if (startRowIndex > endRowIndex)
                {
                    int swap = startRowIndex;
                    startRowIndex = endRowIndex;
                    endRowIndex = swap;
                }
                if (this.DataGrid.SelectionMode == GridSelectionMode.None || this.DataGrid.SelectionMode == GridSelectionMode.Single)
                {
                    return;
                }
                // Recorded before any change; only when nothing was selected are SelectedIndex and
                // SelectedItem set from the new range.
                bool hadSelection = this.SelectedRows.Any();
                this.SuspendUpdates();

                // SelectedItems is rebuilt from the range alone, while SelectedRows only gains
                // indices missing from the snapshot taken next, so rows already selected are not
                // added twice.
                datagrid.SelectedItems.Clear();
                var selectedRowIndices = datagrid.SelectionController.SelectedRows.Select(rowinfo => rowinfo.RowIndex).ToList();

                for (int i = startRowIndex; i <= endRowIndex; i++)
                {
                    object recordAtRowIndex = SelectionHelper.GetRecordAtRowIndex(this.DataGrid, i);
                    if (!selectedRowIndices.Contains(i))
                    {
                        this.SelectedRows.Add(base.GetGridSelectedRow(i));
                        SelectionHelper.ShowRowSelection(this.DataGrid, i);
                    }
                    // A row with no record still gets a selected-row entry but adds nothing to
                    // SelectedItems.
                    if (recordAtRowIndex != null)
                    {
                        this.datagrid.SelectedItems.Add(recordAtRowIndex);
                    }

                }

                if (!hadSelection)
                {
                    // The first selected row index is converted to a record index; with no rows
                    // selected, the index becomes -1.
                    this.DataGrid.SelectedIndex = (this.SelectedRows.Count > 0) ? GridIndexResolver.ResolveToRecordIndex(this.DataGrid, this.SelectedRows[0].RowIndex) : -1;
                    this.DataGrid.SelectedItem = (this.DataGrid.SelectedItems.Count > 0) ? this.DataGrid.SelectedItems[0] : null;
                }
                this.ResumeUpdates();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Hit-tests the visual container at the pointer and returns the generated row with that
        /// row index; it returns null when no cell is under the pointer, no row is generated for
        /// it, or the lookup throws.
        /// </summary>
        private Syncfusion.UI.Xaml.Grid.DataRowBase? GetSelectedRow(MouseButtonEventArgs args)
        {
            try
            {
                var visualContainer = GridHelper.GetVisualContainer(this.DataGrid);
                var position = args.GetPosition(visualContainer);

                var rowIndex = visualContainer.PointToCellRowColumnIndex(position, false);
                if (rowIndex.IsEmpty)
                {
                    return null;
                }

                return GridHelper.GetRowGenerator(this.DataGrid).Items.FirstOrDefault(x => x.RowIndex == rowIndex.RowIndex);
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}

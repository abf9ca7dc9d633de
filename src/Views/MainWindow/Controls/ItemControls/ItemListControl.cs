/*
 * Builds one item grid per item status. The base control creates a Syncfusion grid over a row
 * collection taken from the item service, adds a fixed set of text columns, lets
 * DataGridHelper.InitGrid set it up for the grid type, and keeps the returned columns for the
 * reset entry. Double click and the context menu look at the row under the mouse or the selection
 * and build their actions from the static entries of Items, chosen by the list's status. A text
 * block docked above the grid stays hidden until SetRunnerDetails receives details. The subclasses
 * fix only the grid type, the status and the row source, and two of them expose the grid under a
 * second name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using rensatro.Models;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Utils;
using Syncfusion.UI.Xaml.Grid;

namespace rensatro.Views.MainWindow.Controls.ItemControls
{
    /// <summary>
    /// An item list of one status: the item grid (dgListings) over the item service's rows, with
    /// double click and context menu as in the queue list. The sync lists also show the state of
    /// their server runner above the grid.
    /// </summary>
    public class ItemListControl : UserControl
    {
        #region Properties
        /// <summary>
        /// The columns every item list shows, by mapping name of ItemRowType.
        /// </summary>
        private static readonly string[] ColumnMappings =
        {
            "IsSelected", "GalleryURL", "ProcessStatus", "ItemID", "EbayItemID", "Title", "SKU", "ListingType", "Quantity",
            "QuantitySold", "StartPriceValue", "CurrentPriceValue", "CurrencyId", "StartTime", "EndTime", "ScheduleTime",
            "WatchCount", "PrivateNotes", "LastUpdate"
        };

        /// <summary>
        /// Public so that the menu entries in Items and the subclass aliases can reach the grid. It
        /// is created once in the constructor and never replaced.
        /// </summary>
        public SfDataGrid dgListings { get; }

        /// <summary>
        /// Stays collapsed until SetRunnerDetails receives non-null details.
        /// </summary>
        protected TextBlock RunnerDetails { get; }

        /// <summary>
        /// Holds the columns that InitGrid returned. It stays null if InitGrid threw, and then the
        /// reset-columns entry of the context menu does nothing.
        /// </summary>
        private List<GridColumn> InitialColumns { get; }

        /// <summary>
        /// Decides which context-menu entries appear: relist only in the sold and unsold lists,
        /// ending only in the active list, and folders only in the active and draft lists.
        /// </summary>
        private ItemStatusCodeType Status { get; }
        #endregion

        #region Constructor
        public ItemListControl(GridTypeCodeType gridType, ItemStatusCodeType status, IEnumerable rows)
        {
            Status = status;

            // The grid is given the collection object itself as its source, and the columns are
            // added by hand below, which is why auto generation is off.
            dgListings = new SfDataGrid
            {
                AutoGenerateColumns = false,
                FilterRowPosition = FilterRowPosition.FixedTop,
                ItemsSource = rows
            };

            // Every list gets the same 19 columns, and they exist before InitGrid runs.
            // FilterFolder in Items needs the ItemID column, so it must stay in the list.
            foreach (string mapping in ColumnMappings)
            {
                dgListings.Columns.Add(new GridTextColumn { MappingName = mapping });
            }

            // A failure in InitGrid is only recorded. The control is still built with its plain
            // columns, and InitialColumns stays null.
            try
            {
                InitialColumns = DataGridHelper.InitGrid(dgListings, gridType);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }

            // Both handlers wrap their whole body in try/catch, so a failure only reaches
            // App.CaptureException and never the event caller.
            dgListings.MouseDoubleClick += DataGrid_MouseDoubleClick;
            dgListings.ContextMenuOpening += DataGrid_ContextMenuOpening;

            // Collapsed at first, so a list without runner details gives all its room to the grid.
            RunnerDetails = new TextBlock { Margin = new Thickness(5), Visibility = Visibility.Collapsed };
            DockPanel.SetDock(RunnerDetails, Dock.Top);

            // The grid is added last so that it fills the space the docked text block leaves; by
            // default a DockPanel's last child fills the rest.
            var panel = new DockPanel();
            panel.Children.Add(RunnerDetails);
            panel.Children.Add(dgListings);
            Content = panel;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the state of the server runner that processes this list.
        /// </summary>
        public void SetRunnerDetails(ItemRunnerDetailsType details)
        {
            // BeginInvoke queues the update on the control's dispatcher thread and returns at
            // once, so callers on any thread may use it. The text changes only after the call has
            // returned.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Null details hide the line and leave the previous text in place.
                if (details == null)
                {
                    RunnerDetails.Visibility = Visibility.Collapsed;
                    return;
                }

                // Shows the runner type, the status, the managed items over all items, and the
                // last update in local time, in the short date and time pattern ("g").
                RunnerDetails.Text = $"{details.RunnerType}: {details.RunnerStatus} · {details.ManagedItems} / {details.Items} · {details.LastUpdate.ToLocalTime():g}";
                RunnerDetails.Visibility = Visibility.Visible;
            }));
        }

        private async void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A double click that yields no data row ends here without any action.
                ItemRowType row = DataGridHelper.GetDataRowFromGrid<ItemRowType>(sender, e);
                if (row == null)
                {
                    return;
                }

                // Every item list reads the draft double-click setting. Any value other than the
                // two handled here does nothing.
                switch (SettingsHelper.Settings.DataGridSettings.DraftDoubleClickAction)
                {
                    case GridDoubleClickActionCodeType.ShowItem:
                        await Items.ShowItemOfRow(row);
                        break;
                    case GridDoubleClickActionCodeType.ReviseItem:
                        Items.ReviseItemOfRow(row, ItemActionCodeType.Revise);
                        break;
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private void DataGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // A null SelectedItems gives an empty list, so the counts below need no null
                // check.
                List<ItemRowType> selected = dgListings.SelectedItems?.OfType<ItemRowType>().ToList() ?? new List<ItemRowType>();
                // The row under the mouse comes first, taken from the data context of the element
                // that raised the event. Without one, the first selected row is used, and row is
                // null when neither exists.
                ItemRowType row = (e.OriginalSource as FrameworkElement)?.DataContext as ItemRowType ?? selected.FirstOrDefault();

                var contextMenu = new ContextMenu();

                // With two or more rows selected, the multi-item entries replace the single-row
                // ones, even when the click was on another row.
                if (selected.Count > 1)
                {
                    contextMenu.Items.Add(Items.ShowItemsButton(dgListings));
                    contextMenu.Items.Add(Items.ReviseItemsButton(dgListings));
                }
                else if (row != null)
                {
                    contextMenu.Items.Add(Items.ShowItemDetailsButton(row));
                    contextMenu.Items.Add(Items.ReviseItemButton(row));
                    // Only ended listings, sold or unsold, can be relisted.
                    if (Status is ItemStatusCodeType.Unsold or ItemStatusCodeType.Sold)
                    {
                        contextMenu.Items.Add(Items.RelistItemButton(row));
                    }

                    contextMenu.Items.Add(Items.SimilarItemButton(row));
                }

                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(Items.NewItemButton());

                // Shown when there is a row under the mouse or any selection. The copy, delete and
                // end entries still read the grid's selected rows at the moment they are clicked.
                if (row != null || selected.Any())
                {
                    contextMenu.Items.Add(Items.CopyItemsToDraftButton(dgListings));
                    contextMenu.Items.Add(Items.SyncItemsMenu(new List<MenuItem>
                    {
                        Items.CopyItemsToSyncDraftButton(dgListings),
                        Items.CopyItemsToSyncQueueButton(dgListings),
                        Items.CopyItemsToSyncSchedulerButton(dgListings)
                    }));

                    // Deleting is offered only in lists whose status maps to the local source.
                    if (Utilities.ConvertItemStatusToSource(Status) == ItemSourceCodeType.Local)
                    {
                        contextMenu.Items.Add(Items.DeleteLocalItemsButton(dgListings));
                    }

                    if (Status == ItemStatusCodeType.Active)
                    {
                        contextMenu.Items.Add(Items.EndItemsMenu(dgListings));
                    }

                    if (Status is ItemStatusCodeType.Active or ItemStatusCodeType.Draft)
                    {
                        // Unlike the other entries, the folder entry is given its rows now, at
                        // build time. Without a selection, the clicked row alone goes into the
                        // folder.
                        contextMenu.Items.Add(Items.AddToFolderMenu(selected.Any() ? selected : new List<ItemRowType> { row }, Status));
                    }
                }

                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(Items.ExportAsCSVButton(dgListings));
                contextMenu.Items.Add(Items.GridSettingsMenu(new List<MenuItem>
                {
                    Items.RemoveGridFiltersButton((s, a) => dgListings.ClearFilters()),
                    Items.RefreshGridViewButton(dgListings),
                    Items.ManageGridColumnsMenu(dgListings),
                    Items.ResetGridColumnsButton(dgListings, InitialColumns)
                }));

                // Handled suppresses the default menu opening. The menu is built again on every
                // opening so that its entries match the current rows, then set on the grid and
                // opened directly.
                e.Handled = true;
                dgListings.ContextMenu = contextMenu;
                contextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }
        #endregion
    }

    #region Item lists per status
    public class ActiveItems : ItemListControl
    {
        /// <summary>
        /// Each subclass passes a matching grid type and status, and the ItemService collection
        /// that its grid shows.
        /// </summary>
        public ActiveItems() : base(GridTypeCodeType.Active, ItemStatusCodeType.Active, ItemService.ActiveItems) { }
    }

    public class DraftItems : ItemListControl
    {
        public DraftItems() : base(GridTypeCodeType.Draft, ItemStatusCodeType.Draft, ItemService.DraftItems) { }
    }

    public class ScheduledItems : ItemListControl
    {
        public ScheduledItems() : base(GridTypeCodeType.Scheduled, ItemStatusCodeType.Scheduled, ItemService.ScheduledItems) { }
    }

    public class SoldItems : ItemListControl
    {
        public SoldItems() : base(GridTypeCodeType.Sold, ItemStatusCodeType.Sold, ItemService.SoldItems) { }
    }

    public class UnsoldItems : ItemListControl
    {
        public UnsoldItems() : base(GridTypeCodeType.Unsold, ItemStatusCodeType.Unsold, ItemService.UnsoldItems) { }
    }

    public class SyncDraftItems : ItemListControl
    {
        public SyncDraftItems() : base(GridTypeCodeType.SyncDraft, ItemStatusCodeType.SyncDraft, ItemService.SyncDraftItems) { }
    }

    public class SyncQueueItems : ItemListControl
    {
        public SyncQueueItems() : base(GridTypeCodeType.SyncQueue, ItemStatusCodeType.SyncQueue, ItemService.SyncQueueItems) { }

        /// <summary>
        /// A second name for the base grid; both names refer to the same SfDataGrid object.
        /// </summary>
        public SfDataGrid DgSyncQueue => dgListings;
    }

    public class SyncScheduledItems : ItemListControl
    {
        public SyncScheduledItems() : base(GridTypeCodeType.SyncScheduled, ItemStatusCodeType.SyncScheduled, ItemService.SyncScheduledItems) { }

        public SfDataGrid DgSyncScheduled => dgListings;
    }
    #endregion
}

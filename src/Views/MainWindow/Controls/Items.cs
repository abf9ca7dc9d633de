/*
 * Holds one instance of each item-list control of the main window, together with the static menu
 * entries that their grids share. Every entry is built by CreateMenuItem from a resource key, an
 * optional icon and an optional click handler, and most read the grid's selected rows at click
 * time. Opening and revising go through GetItemOfRow and the ManageItem window. Copying stores
 * changed clones through ItemService and synchronizes once if any sync item was written, and
 * ending calls eBay and marks the ended local items as unsold. Folder entries write through the
 * navigation's FolderData. Failures are recorded with App.CaptureException and, for most user
 * actions, also shown in a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.IconPacks;
using Notification.Wpf;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Services.Utils;
using rensatro.Views.Item;
using rensatro.Views.Item.ManageItems;
using rensatro.Views.MainWindow.Controls.ItemControls;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The item lists of the main window, one control per item status, and the context-menu entries
    /// that the item grids share.
    /// </summary>
    public class Items
    {
        #region Item lists
        /// <summary>
        /// All the lists are created together with the Items instance, and each list builds its
        /// grid in its own constructor.
        /// </summary>
        public ActiveItems ActiveItems { get; } = new ActiveItems();
        public DraftItems DraftItems { get; } = new DraftItems();
        public QueueItems QueueItems { get; } = new QueueItems();
        public ScheduledItems ScheduledItems { get; } = new ScheduledItems();
        public SoldItems SoldItems { get; } = new SoldItems();
        public UnsoldItems UnsoldItems { get; } = new UnsoldItems();
        public SyncDraftItems SyncDraftItems { get; } = new SyncDraftItems();
        public SyncQueueItems SyncQueueItems { get; } = new SyncQueueItems();
        public SyncScheduledItems SyncScheduledItems { get; } = new SyncScheduledItems();
        public SyncItemsDashboard SyncItemsDashboard { get; } = new SyncItemsDashboard();
        #endregion

        #region Helpers
        /// <summary>
        /// The resource key gives the header text. A null icon or click handler leaves the entry
        /// without one, which is how the submenus below are built.
        /// </summary>
        private static MenuItem CreateMenuItem(string resourceKey, PackIconMaterialKind? icon, RoutedEventHandler click)
        {
            var menuItem = new MenuItem { Header = ManageData.FindResource(resourceKey) };
            if (icon != null)
            {
                menuItem.Icon = new PackIconMaterial { Kind = icon.Value, HorizontalAlignment = HorizontalAlignment.Center };
            }

            if (click != null)
            {
                menuItem.Click += click;
            }

            return menuItem;
        }

        /// <summary>
        /// Called inside click handlers, so it returns the selection at click time. A null
        /// SelectedItems gives an empty list.
        /// </summary>
        private static List<ItemRowType> SelectedRows(SfDataGrid grid)
        {
            return grid.SelectedItems?.OfType<ItemRowType>().ToList() ?? new List<ItemRowType>();
        }

        /// <summary>
        /// True only for the affirmative button; any other dialog result counts as no.
        /// </summary>
        private static async Task<bool> Confirm(string textKey, string affirmativeKey)
        {
            return await ManageData.ShowMessageDialogAsync(App.MainWindow, ManageData.FindResource("areyousure"), ManageData.FindResource(textKey),
                ManageData.FindResource(affirmativeKey), ManageData.FindResource("cancel")) == MessageDialogResult.Affirmative;
        }

        /// <summary>
        /// The full item of a grid row: local items from the database, the others through the item
        /// service from their source.
        /// </summary>
        private static async Task<RensatroItemType> GetItemOfRow(ItemRowType row)
        {
            return await ItemService.GetItem(row.ItemID, Utilities.ConvertItemStatusToSource(row.ItemStatus));
        }

        /// <summary>
        /// Opens the item in the item view. An item its source does not return is downloaded from
        /// eBay by its eBay item ID.
        /// </summary>
        public static async Task ShowItemOfRow(ItemRowType row)
        {
            try
            {
                RensatroItemType item = await GetItemOfRow(row);

                // The last argument is true exactly when the source returned nothing. For example,
                // a row with a null EbayItemID and ItemID "X" then opens a bare item whose ItemID
                // is "X".
                ShowItem.OpenWindow(item ?? new RensatroItemType(new ItemType { ItemID = row.EbayItemID ?? row.ItemID }, row.ItemStatus), item == null);
            }
            catch (Exception ex)
            {
                // Errors are recorded, shown and not rethrown, so a loop over rows goes on with
                // the next one.
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
            }
        }

        public static void ReviseItemOfRow(ItemRowType row, ItemActionCodeType action)
        {
            try
            {
                var manageItem = new ManageItem(row.ItemID, action, Utilities.ConvertItemStatusToSource(row.ItemStatus))
                {
                    Owner = App.MainWindow
                };
                // The window is modal, so this returns only after it has been closed.
                manageItem.ShowDialog();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
            }
        }

        /// <summary>
        /// Stores copies of the rows' items under new IDs with the target status, to be listed as
        /// new items; they are saved as the item window saves a draft or queue item (sync items on
        /// the server).
        /// </summary>
        public static async Task CopyItems(List<ItemRowType> rows, ItemStatusCodeType targetStatus)
        {
            // copied counts the stored items. synced notes whether any sync item was written, so
            // that synchronization runs only once, after the loop.
            int copied = 0;
            bool synced = false;

            foreach (ItemRowType row in rows)
            {
                try
                {
                    RensatroItemType item = await GetItemOfRow(row);
                    // A row whose item cannot be loaded, or has no eBay data, is skipped and
                    // counts as not copied in the toast.
                    if (item?.EbayItemType == null)
                    {
                        continue;
                    }

                    // The copy is a new item: it does not take the listing's eBay ID, sales or times
                    // (the best-offer prices in ListingDetails stay).
                    item.ItemID = ManageData.GenerateUniqueID();
                    item.EbayItemType.ItemID = null;
                    item.EbayItemType.SellingStatus = null;
                    item.EbayItemType.ListingDetails?.StartTime = default;
                    item.EbayItemType.ListingDetails?.EndTime = default;
                    // The status is set to the target, Add marks the copy to be listed as new, and
                    // the cleared process status and message drop the old item's processing
                    // results.
                    item.ItemStatus = targetStatus;
                    item.Action = ItemActionCodeType.Add;
                    item.ProcessStatus = ProcessStatusCodeType.None;
                    item.Message = null;
                    item.Created = DateTime.UtcNow;
                    item.LastUpdate = DateTime.UtcNow;

                    if (item.IsSyncItem)
                    {
                        // A sync item counts as copied once SetSyncItem returns; a local item
                        // counts only when SetItem returns true.
                        await ItemService.SetSyncItem(item, false);
                        copied++;
                        synced = true;
                    }
                    else if (ItemService.SetItem(item))
                    {
                        copied++;
                    }
                }
                catch (Exception ex)
                {
                    // A failing row is only recorded. The loop continues, and the row counts as
                    // not copied.
                    App.CaptureException(ex);
                }
            }

            if (synced)
            {
                await ItemService.SynchronizeSyncItems();
            }

            // For example, 3 of 4 copied shows ": 3 / 4" as a warning. Success is shown only when
            // all rows were copied, which includes 0 / 0 for an empty list.
            NotificationService.ShowWindowToast(WindowToastCodeType.MainToast,
                $"{ManageData.FindResource("itemscopied")}: {copied} / {rows.Count}",
                copied == rows.Count ? NotificationType.Success : NotificationType.Warning);
        }

        /// <summary>
        /// Shows only the items put into the folder, as an Or filter on the ItemID column; no folder
        /// shows every item. An empty folder filters for an empty item ID, which no row has.
        /// </summary>
        public static void FilterFolder(SfDataGrid grid, long? folderID)
        {
            // BeginInit and EndInit bracket the change so the view refreshes once. The null checks
            // let the predicates be changed even while the grid has no view.
            grid.View?.BeginInit();
            // Clearing first means the new folder's filter replaces the previous one instead of
            // adding to it.
            grid.ClearFilter("ItemID");

            if (folderID != null)
            {
                // Each ID becomes an Or predicate, so a row is shown when its ItemID equals any of
                // them; for example, IDs a and b show rows with ItemID a or ItemID b. The ItemID
                // column must exist in the grid.
                foreach (string itemID in App.MainWindow.Navigation.FolderData.GetItemIDs(folderID.Value).DefaultIfEmpty(string.Empty))
                {
                    grid.Columns["ItemID"].FilterPredicates.Add(new FilterPredicate
                    {
                        FilterType = FilterType.Equals,
                        FilterValue = itemID,
                        PredicateType = PredicateType.Or
                    });
                }
            }

            grid.View?.RefreshFilter();
            grid.View?.EndInit();
        }
        #endregion

        #region Context menu: one item
        public static MenuItem ShowItemDetailsButton(ItemRowType row)
        {
            return CreateMenuItem("showitemdetails", null, async (s, e) => await ShowItemOfRow(row));
        }

        public static MenuItem ReviseItemButton(ItemRowType row)
        {
            return CreateMenuItem("reviseitem", null, (s, e) => ReviseItemOfRow(row, ItemActionCodeType.Revise));
        }

        /// <summary>
        /// Opens the ended listing to be listed again (RelistItem when the queue uploads it).
        /// </summary>
        public static MenuItem RelistItemButton(ItemRowType row)
        {
            return CreateMenuItem("relistitem", null, (s, e) => ReviseItemOfRow(row, ItemActionCodeType.Relist));
        }

        /// <summary>
        /// Opens the item as a new listing. A draft, queue or sync record opens as a master draft,
        /// so that saving stores a new record rather than replacing it.
        /// </summary>
        public static MenuItem SimilarItemButton(ItemRowType row)
        {
            // A row whose status maps to no source opens as Add; every other row opens as
            // MasterDraft.
            return CreateMenuItem("sellsimilaritem", null, (s, e) => ReviseItemOfRow(row,
                Utilities.ConvertItemStatusToSource(row.ItemStatus) == ItemSourceCodeType.None ? ItemActionCodeType.Add : ItemActionCodeType.MasterDraft));
        }

        public static MenuItem NewItemButton()
        {
            // The click goes straight to the main window's own new-item handler.
            return CreateMenuItem("newitem", PackIconMaterialKind.Plus, App.MainWindow.NewItem_Click);
        }

        public static MenuItem CopyItemToDraftButton(ItemRowType row)
        {
            // Runs the same copy as the selection entries, with the one row as its list.
            return CreateMenuItem("copytodraft", PackIconMaterialKind.ContentCopy, async (s, e) => await CopyItems(new List<ItemRowType> { row }, ItemStatusCodeType.Draft));
        }
        #endregion

        #region Context menu: selected items
        public static MenuItem CopyItemsToDraftButton(SfDataGrid grid)
        {
            return CreateMenuItem("copytodraft", PackIconMaterialKind.ContentCopy, async (s, e) => await CopyItems(SelectedRows(grid), ItemStatusCodeType.Draft));
        }

        public static MenuItem CopyItemsToSyncDraftButton(SfDataGrid grid)
        {
            return CreateMenuItem("copytosyncdraft", null, async (s, e) => await CopyItems(SelectedRows(grid), ItemStatusCodeType.SyncDraft));
        }

        public static MenuItem CopyItemsToSyncQueueButton(SfDataGrid grid)
        {
            // The sync entries differ only in the target status they pass to CopyItems.
            return CreateMenuItem("copytosyncqueue", PackIconMaterialKind.CloudUploadOutline, async (s, e) => await CopyItems(SelectedRows(grid), ItemStatusCodeType.SyncQueue));
        }

        public static MenuItem CopyItemsToSyncSchedulerButton(SfDataGrid grid)
        {
            return CreateMenuItem("copytosyncscheduler", PackIconMaterialKind.CloudUploadClockOutline, async (s, e) => await CopyItems(SelectedRows(grid), ItemStatusCodeType.SyncScheduled));
        }

        /// <summary>
        /// One entry per folder that the list shows (active items: active and favourite folders;
        /// drafts: draft and account folders; the queue: queue folders); choosing one puts the rows
        /// into it.
        /// </summary>
        public static MenuItem AddToFolderMenu(List<ItemRowType> rows, ItemStatusCodeType status)
        {
            // Has no click handler of its own and only holds the folder entries.
            MenuItem menu = CreateMenuItem("addtofolder", null, null);
            FolderData folderData = App.MainWindow.Navigation.FolderData;

            // Any status other than active or queue, drafts included, gets the draft and account
            // folders.
            foreach (CustomItemFolder folder in folderData.CustomItemFolders.Where(x => status switch
                     {
                         ItemStatusCodeType.Active => x.FolderType is CustomItemFolderType.CustomFolderActive or CustomItemFolderType.Favorites,
                         ItemStatusCodeType.Queue => x.FolderType == CustomItemFolderType.CustomFolderQueue,
                         _ => x.FolderType is CustomItemFolderType.CustomFolderDraft or CustomItemFolderType.CustomFolderAccount
                     }))
            {
                var folderItem = new MenuItem { Header = folder.FolderName };
                // The handler captures rows and folder, so it adds the rows chosen when the menu
                // was built, whatever is selected later.
                folderItem.Click += (s, e) =>
                {
                    try
                    {
                        folderData.AddItems(folder.FolderID, rows.Select(x => x.ItemID));
                        // The folders are saved right after each addition.
                        App.MainWindow.Navigation.SaveFolders();
                    }
                    catch (Exception ex)
                    {
                        App.CaptureException(ex);
                        ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
                    }
                };
                menu.Items.Add(folderItem);
            }

            // A status without matching folders shows the entry disabled rather than as an empty
            // submenu.
            menu.IsEnabled = menu.Items.Count > 0;
            return menu;
        }

        public static MenuItem SyncItemsMenu(List<MenuItem> syncOptions)
        {
            MenuItem menu = CreateMenuItem("syncitems", null, null);
            syncOptions.ForEach(x => menu.Items.Add(x));
            return menu;
        }

        public static MenuItem ExportAsCSVButton(SfDataGrid grid)
        {
            return CreateMenuItem("exportascsv", null, (s, e) => DataGridHelper.ExportAsCSV(grid));
        }

        /// <summary>
        /// The images are edited in the item window, which opens for the first selected item.
        /// </summary>
        public static MenuItem ManageImagesButton(SfDataGrid grid)
        {
            return CreateMenuItem("manageimages", null, (s, e) =>
            {
                ItemRowType row = SelectedRows(grid).FirstOrDefault() ?? grid.SelectedItem as ItemRowType;
                if (row != null)
                {
                    ReviseItemOfRow(row, ItemActionCodeType.Revise);
                }
            });
        }

        public static MenuItem ShowItemsButton(SfDataGrid grid)
        {
            return CreateMenuItem("showitems", null, async (s, e) =>
            {
                // The rows are opened one after another. Since ShowItemOfRow handles its own
                // errors, one failing row does not stop the rest.
                foreach (ItemRowType row in SelectedRows(grid))
                {
                    await ShowItemOfRow(row);
                }
            });
        }

        /// <summary>
        /// Opens the item window for each selected item, one after another.
        /// </summary>
        public static MenuItem ReviseItemsButton(SfDataGrid grid)
        {
            return CreateMenuItem("reviseitems", null, (s, e) =>
            {
                foreach (ItemRowType row in SelectedRows(grid))
                {
                    ReviseItemOfRow(row, ItemActionCodeType.Revise);
                }
            });
        }

        public static MenuItem DeleteLocalItemsButton(SfDataGrid grid)
        {
            return CreateMenuItem("delete", PackIconMaterialKind.DeleteForeverOutline, async (s, e) =>
            {
                try
                {
                    List<ItemRowType> rows = SelectedRows(grid);
                    if (!rows.Any())
                    {
                        return;
                    }

                    if (!await Confirm("deleteitemfromqueuetext", "delete"))
                    {
                        return;
                    }

                    // Rows are grouped by status because DeleteItems takes one status per call, so
                    // there is one call for each status present in the selection.
                    foreach (var group in rows.GroupBy(x => x.ItemStatus))
                    {
                        ItemService.DeleteItems(group.Select(x => x.ItemID).ToList(), group.Key);
                    }

                    // Success is shown only after every DeleteItems call has returned without
                    // throwing.
                    NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("itemsdeleted"), NotificationType.Success);
                }
                catch (Exception ex)
                {
                    App.CaptureException(ex);
                    ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
                }
            });
        }
        /// <summary>
        /// One entry per ending reason; choosing one ends the selected listings on eBay.
        /// </summary>
        public static MenuItem EndItemsMenu(SfDataGrid grid)
        {
            MenuItem menu = CreateMenuItem("enditems", null, null);
            // The reason is passed to the request unchanged, and in lower case it forms the
            // resource key: "LostOrBroken" gives "endingreasonlostorbroken".
            foreach (string reason in new[] { "NotAvailable", "Incorrect", "LostOrBroken", "OtherListingError" })
            {
                menu.Items.Add(CreateMenuItem("endingreason" + reason.ToLowerInvariant(), null, async (s, e) =>
                {
                    List<ItemRowType> rows = SelectedRows(grid);
                    // The selection is read at click time. With nothing selected, the confirmation
                    // dialog is not shown at all.
                    if (rows.Any() && await Confirm("enditemstext", "enditems"))
                    {
                        await NotificationService.RunShowingErrors(() => EndItems(rows, reason));
                    }
                }));
            }

            return menu;
        }

        /// <summary>
        /// Ends the listings (EndItemsRequest); a listing whose result carries an error (not only
        /// warnings) stays, the others are stored as unsold. The result containers name their listing by CorrelationID.
        /// </summary>
        private static async Task EndItems(List<ItemRowType> rows, string reason)
        {
            // Each listing is sent by its EbayItemID, or by its ItemID when that is null, and the
            // same key is matched against CorrelationID below.
            EndItemsResponse response = await new EndItemsRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID))
                .Execute(rows.Select(x => x.EbayItemID ?? x.ItemID).ToList(), reason);

            // A missing container list yields no failures, so every row is then treated as ended.
            List<EndItemResponseContainerType> failed = response.EndItemResponseContainer?.Where(x => ManageData.GetFirstEbayErrorMessage(x.Errors, true) != null).ToList() ?? new();
            // For example, with rows A, B and C and an error in B's container, A and C end up in
            // ended and B in failed.
            List<ItemRowType> ended = rows.Where(r => !failed.Any(f => f.CorrelationID == (r.EbayItemID ?? r.ItemID))).ToList();

            foreach (ItemRowType row in ended)
            {
                // Only rows with a local item are changed; a listing with no local item is ended
                // on eBay with nothing to update here.
                RensatroItemType item = ItemService.GetLocalItem(row.ItemID);
                if (item != null)
                {
                    item.ItemStatus = ItemStatusCodeType.Unsold;
                    ItemService.SetItem(item);
                }
            }

            if (failed.Any())
            {
                // One line per failed listing: its CorrelationID, then its first error message.
                ManageData.ShowErrorMessage(App.MainWindow, string.Join("\n", failed.Select(f => $"{f.CorrelationID}: {ManageData.GetFirstEbayErrorMessage(f.Errors)}")));
            }

            NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, $"{ManageData.FindResource("itemsended")}: {ended.Count} / {rows.Count}",
                failed.Any() ? NotificationType.Warning : NotificationType.Success);
        }
        #endregion

        #region Context menu: grid
        public static MenuItem ToggleInlineEditButton(ToggleSwitch editSwitch)
        {
            MenuItem menuItem = CreateMenuItem("toggleinlineedit", null, null);
            menuItem.IsCheckable = true;
            // Starts from the switch's current state, and a click writes the new checked state
            // back to the switch.
            menuItem.IsChecked = editSwitch.IsOn;
            menuItem.Click += (s, e) => editSwitch.IsOn = menuItem.IsChecked;
            return menuItem;
        }

        public static MenuItem GridSettingsMenu(List<MenuItem> settings)
        {
            MenuItem menu = CreateMenuItem("gridsettings", null, null);
            settings.ForEach(x => menu.Items.Add(x));
            return menu;
        }

        /// <summary>
        /// The program has no settings window to open from here, so the entry is shown disabled.
        /// </summary>
        public static MenuItem OpenSettingsButton()
        {
            MenuItem menuItem = CreateMenuItem("settings", null, null);
            menuItem.IsEnabled = false;
            return menuItem;
        }

        public static MenuItem RemoveGridFiltersButton(RoutedEventHandler resetFilters)
        {
            return CreateMenuItem("removegridfilters", null, resetFilters);
        }

        public static MenuItem RefreshGridViewButton(SfDataGrid grid)
        {
            // Refreshes the grid's view; a grid without a view is left as it is.
            return CreateMenuItem("refreshgridview", PackIconMaterialKind.Refresh, (s, e) => grid.View?.Refresh());
        }

        /// <summary>
        /// One checkable entry per hideable column of the grid; unchecking hides the column.
        /// </summary>
        public static MenuItem ManageGridColumnsMenu(SfDataGrid grid)
        {
            MenuItem menu = CreateMenuItem("managecolumns", null, null);

            // Each entry gives the header's resource key and the column's mapping name; the first
            // part is not used here.
            foreach (var (_, value, key) in DataGridHelper.HideableColumnList)
            {
                GridColumn column = grid.Columns[key];
                // Columns that this grid lacks are left out of the menu.
                if (column == null)
                {
                    continue;
                }

                var columnItem = new MenuItem
                {
                    Header = ManageData.FindResource(value),
                    IsCheckable = true,
                    IsChecked = !column.IsHidden,
                    StaysOpenOnClick = true
                };
                // StaysOpenOnClick keeps the menu open so several columns can be toggled in one
                // go. Each handler holds the column found when the menu was built.
                columnItem.Click += (s, e) => column.IsHidden = !columnItem.IsChecked;
                menu.Items.Add(columnItem);
            }

            return menu;
        }

        public static MenuItem ResetGridColumnsButton(SfDataGrid grid, List<GridColumn> initialColumns)
        {
            return CreateMenuItem("resetcolumns", null, (s, e) =>
            {
                // Null when InitGrid threw in the list's constructor; the entry then does nothing.
                if (initialColumns == null)
                {
                    return;
                }

                // The saved column objects themselves are added back, unhidden, so a reset
                // restores the set and order of columns that InitGrid returned.
                grid.Columns.Clear();
                foreach (GridColumn column in initialColumns)
                {
                    column.IsHidden = false;
                    grid.Columns.Add(column);
                }
            });
        }
        #endregion
    }
}

/*
 * Static helpers that set up and serve the Syncfusion SfDataGrid instances used for item, order
 * and message lists. InitGrid stores a GridDetailsType in each grid's Tag, applies shared
 * settings, and wires selection, filter, drag and load handlers. It then reconciles the grid's
 * columns with the ones the grid held before ManageData.Core.InitGridSettings ran.
 * UpdateRecordCount, ExportAsCSV and the Loaded handler all read that Tag and do nothing without
 * it. Record counts flow from the grid view into per-type counters on the item, order and message
 * services, then to the main window's navigation. Text filters on title and SKU columns are
 * rewritten into several AND-ed Contains terms, and a mouse position can be resolved to the bound
 * row object.
 */
using rensatro.Models;
using rensatro.Models.CSV;
using rensatro.Services.Data;
using rensatro.Views.CSV;
using Notification.Wpf;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Cells;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.ScrollAxis;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace rensatro.Services.Utils
{
    public static class DataGridHelper
    {
        /// <summary>
        /// Only sorting and column settings are read back when a grid layout is deserialized;
        /// filtering, grouping, summaries, stacked headers, unbound rows and details views are
        /// skipped.
        /// </summary>
        public static DeserializationOptions DeserializationOptions { get; set; }
        /// <summary>
        /// Mirrors the deserialization options, so a saved layout carries only column settings and
        /// sort order.
        /// </summary>
        public static SerializationOptions SerializationOptions { get; set; }

        /// <summary>
        /// Column entries as (visible, value, key) tuples. Each key appears once, while the value
        /// repeats for "itemid" and "price". The static constructor starts every entry visible
        /// except SKU and EbayPlus, and the public setter lets the whole list be replaced.
        /// </summary>
        public static List<(bool visible, string value, string key)> HideableColumnList { get; set; }

        static DataGridHelper()
        {
            DeserializationOptions = new DeserializationOptions 
            {
                DeserializeCaptionSummary = false,
                DeserializeDetailsViewDefinition = false,
                DeserializeFiltering = false,
                DeserializeGroupSummaries = false,
                DeserializeGrouping = false,
                DeserializeStackedHeaders = false,
                DeserializeTableSummaries = false,
                DeserializeUnBoundRows = false,
                DeserializeSorting = true,
                DeserializeColumns = true
            };

            SerializationOptions = new SerializationOptions
            {
                SerializeFiltering = false,
                SerializeCaptionSummary = false,
                SerializeDetailsViewDefinition = false,
                SerializeGrouping = false,
                SerializeGroupSummaries = false,
                SerializeStackedHeaders = false,
                SerializeTableSummaries = false,
                SerializeUnBoundRows = false,
                SerializeSorting = true,
                SerializeColumns = true
            };

            HideableColumnList = new List<(bool visible, string value, string key)>
            {
                (true, "images","GalleryURL"),
                (true, "imagecount","ImageCount"),
                (true, "listingtype","ListingType"),
                (true,"itemid","EbayItemID"),
                (true, "itemid","ItemID"),
                (false,"SKU","SKU"),
                (true, "productidentification","ProductIdentificationValue"),
                (true, "title","Title"),
                (true, "listingduration","ListingDuration"),
                (true, "inventoryprice","InventoryPrice"),
                (true, "price","CurrentPriceValue"),
                (true, "price","StartPriceValue"),
                (true, "quantityavailable","QuantityAvailable"),
                (true, "sold","QuantitySold"),
                (true, "buyitnowprice","BuyItNowPriceValue"),
                (true, "bestofferminimumprice","MinimumBestOfferPriceValue"),
                (true, "bestofferautoacceptprice","BestOfferAutoAcceptPriceValue"),
                (true, "category","PrimaryCategoryName"),
                (true, "firstcategoryid","PrimaryCategoryID"),
                (true, "secondcategoryid","SecondaryCategoryID"),
                (true, "itemcondition","ConditionDisplayName"),
                (true, "domesticshippingtype","DomesticShippingType"),
                (true, "domesticshippingservice","FirstShippingService"),
                (true, "domesticshippingcosts","FirstShippingCost"),
                (true, "intlshippingtype","IntlShippingType"),
                (true, "intlshippingservice","FirstIntlShippingService"),
                (true, "intlshippingcosts","FirstIntlShippingCost"),
                (true, "handletime","DispatchTimeMax"),
                (true, "shippingprofile","ShippingProfile"),
                (true, "returnprofile","ReturnProfile"),
                (true, "gsp","GSPEnabled"),
                (true, "starttime","StartTime"),
                (true, "lastupdate","LastUpdate"),
                (true, "timeleft","EndTime"),
                (true, "bids","BidCount"),
                (true, "watches","WatchCount"),
                (true, "variations","VariationStatus"),
                (true, "privatenotes","PrivateNotes"),
                (false, "ebay Plus", "EbayPlus"),
                (true, "partscompatibilitylist","HasCompatibilityList"),
                (true, "productcatalogincluded","ProductCatalogIncluded"),
                (true, "domesticreturns","ReturnsOption"),
                (true, "intlreturns","IntlReturnsOption"),
                (true, "ebaysite","SiteID"),
                (true, "bestoffers","BestOffer"),
                (true, "vat","VAT")
            };
        }

        /// <summary>
        /// Clickitem event from grid to get item num from grid records
        /// </summary>
        /// <param name="sender">grid</param>
        /// <param name="e">event</param>
        /// <returns></returns>
        public static T? GetDataRowFromGrid<T>(object sender, MouseButtonEventArgs e)
        {
            T? result;

            try
            {
                var grid = sender as SfDataGrid;
                if (grid == null || grid.View == null) { return default(T); }

                // The hit test uses the visual container, whose indexes include header, filter and
                // indent positions, so both indexes are resolved to grid indexes below before use.
                VisualContainer container = GridHelper.GetVisualContainer(grid);
                RowColumnIndex rowColumnIndex = container.PointToCellRowColumnIndex(e.GetPosition(container), false);
                // Empty when the point lands outside any cell.
                if (rowColumnIndex.IsEmpty) { return default(T); }

                #region For Column Index
                // Translates the container column into a Columns index by removing non-data
                // leading columns; anything outside grid.Columns yields default.
                int colindex = GridIndexResolver.ResolveToGridVisibleColumnIndex(grid, rowColumnIndex.ColumnIndex);
                if (colindex < 0 || colindex >= grid.Columns.Count) { return default(T); }
                #endregion

                #region For RowIndex
                // Header and filter rows resolve to a negative record index and yield default.
                int rowindex = GridIndexResolver.ResolveToRecordIndex(grid, rowColumnIndex.RowIndex);
                if (rowindex < 0) { return default(T); }
                #endregion

                // Without grouping, the record index points into Records. With grouping, it points
                // into the top-level group's display elements, which also hold captions and
                // summaries, so the IsRecords check rejects those rows.
                NodeEntry entry = grid.View.GroupDescriptions.Count == 0 ? grid.View.Records[rowindex] : grid.View.TopLevelGroup.DisplayElements[rowindex];
                if (!entry.IsRecords) { return default(T); }
                // A row whose data cannot be cast to T throws, and the catch turns that into
                // default.
                result = (T?)(entry as RecordEntry)?.Data;
            }
            catch (Exception ex)
            {
                // Failures are reported through App.CaptureException instead of reaching the mouse
                // event handler.
                App.CaptureException(ex);
                result = default(T);
            }

            return result;
        }

        /// <summary>
        /// Export item by CSV file
        /// </summary>
        /// <param name="grid"></param>
        public static void ExportAsCSV(SfDataGrid grid)
        {
            try
            {
                if (grid == null) { return; }

                // The Tag is set by InitGrid; grids not initialized through it are skipped
                // silently.
                var gridType = grid.Tag as GridDetailsType;
                if (gridType == null) { return; }

                var itemIDs = new List<string>();
                var specificType = CSVSpecificTypeCodeType.Item;

                // Only the Orders grid exports order IDs with the Order CSV type; every other grid
                // type exports item IDs as Item.
                if (gridType.GridType == GridTypeCodeType.Orders)
                {
                    specificType = CSVSpecificTypeCodeType.Order;
                    itemIDs = GetOrderIDs(grid);
                }
                else
                {
                    itemIDs = GetItemIDs(grid);
                }

                // An empty source with no selection, or a source of the wrong row type, ends here
                // with a warning toast instead of an empty export.
                if (itemIDs == null || !itemIDs.Any())
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("noselectionorrecordsavailable"), NotificationType.Warning);
                    return;
                }

                // The export window is modal and owned by the main window; it receives the IDs
                // plus the item status derived from the grid type.
                var window = new CsvExport(itemIDs, specificType, gridType.GetItemStatus()) { Owner = App.MainWindow };
                window.ShowDialog();
            }
            catch (Exception ex) { App.CaptureException(ex); }
        }

        /// <summary>
        /// Get the list of item IDs from Grid
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        private static List<string>? GetItemIDs(SfDataGrid grid)
        {
            // Selected rows take precedence, and each must be an ItemRowType or the cast throws
            // into the caller's catch. With nothing selected, every row in ItemsSource is taken
            // regardless of any active filter, since the source rather than the view is read.
            if (grid.SelectedItems.Any())
            {
                return grid.SelectedItems.Select(x => ((ItemRowType)x).ItemID).ToList();
            }
            else if (grid.ItemsSource is IEnumerable<ItemRowType> viewSource && viewSource != null)
            {
                return viewSource.Select(x => x.ItemID).ToList();
            }

            // Null when nothing is selected and the source is not a sequence of ItemRowType.
            return null;
        }

        /// <summary>
        /// Get the list of order IDs from Grid
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        private static List<string>? GetOrderIDs(SfDataGrid grid)
        {
            // Same rules as GetItemIDs, applied to OrderRowType and OrderID.
            if (grid.SelectedItems.Any())
            {
                return grid.SelectedItems.Select(x => ((OrderRowType)x).OrderID).ToList();
            }
            else if (grid.ItemsSource is IEnumerable<OrderRowType> viewSource && viewSource != null)
            {
                return viewSource.Select(x => x.OrderID).ToList();
            }

            return null;
        }

        /// <summary>
        /// Initialize the grid from new set of Columns
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<GridColumn> InitGrid(SfDataGrid grid, GridTypeCodeType type)
        {
            try
            {
                // Snapshot of the columns present before saved settings are applied; it defines
                // the final column set and is the return value.
                var initColumns = grid.Columns.ToList(); // add common columns first!

                ManageData.Core.InitGridSettings(grid, type);
                // The Tag must be in place before any count is queued, since UpdateRecordCount,
                // ExportAsCSV and the Loaded handler return early without it.
                grid.Tag = new GridDetailsType(type);

                // The list's node counts its rows from the start, before the grid is first shown. The
                // source changes under its lock on other threads too, so the count is queued, not waited for.
                if (grid.ItemsSource is INotifyCollectionChanged rows)
                {
                    rows.CollectionChanged += (s, e) => Application.Current.Dispatcher.InvokeAsync(() => UpdateRecordCount(grid));
                }
                Application.Current.Dispatcher.InvokeAsync(() => UpdateRecordCount(grid));

                // item grid special modificaiton
                bool isItemGrid = false;
                bool isOrderGrid = false;

                // Orders sets isOrderGrid and the six listed item types set isItemGrid; Messages
                // and any type not listed, such as Queue, leave both false.
                switch (type)
                {
                    case GridTypeCodeType.Active:
                    case GridTypeCodeType.Scheduled:
                    case GridTypeCodeType.Unsold:
                    case GridTypeCodeType.Draft:
                    case GridTypeCodeType.Sold:
                    case GridTypeCodeType.SyncDraft:
                        isItemGrid = true;
                        break;
                    case GridTypeCodeType.Orders:
                        isOrderGrid = true;
                        break;
                    case GridTypeCodeType.Messages:
                        break;
                }

                grid.SelectionMode = GridSelectionMode.Extended;
                grid.ShowSortNumbers = true;
                grid.ColumnSizer = GridLengthUnitType.None;
                grid.AllowFiltering = true;
                grid.EditorSelectionBehavior = EditorSelectionBehavior.SelectAll;
                grid.EnableDataVirtualization = true;
                grid.ShowBusyIndicator = true;
                grid.RowHeight = 28;

                if (grid.AutoScroller != null)
                {
                    // Turned off when present, so dragging past the grid's edge does not scroll
                    // it.
                    grid.AutoScroller.IsEnabled = false;
                }

                if (!isOrderGrid)
                {
                    // Every grid except Orders gets the extended selection controller, told
                    // whether it serves an item grid; the Orders grid keeps the default
                    // controller.
                    grid.SelectionController = new GridSelectionControllerExt(grid, isItemGrid);
                }

                if (isItemGrid)
                {
                    // In item grids, a selection change raised while the left mouse button is held
                    // is canceled, so pressing the mouse does not change the selection through
                    // this path; changes raised with the button up pass.
                    grid.SelectionChanging += (sender, e) =>
                    {
                        try
                        {
                            if (Mouse.LeftButton == MouseButtonState.Pressed)
                            {
                                e.Cancel = true;
                            }
                        }
                        catch (Exception ex) { App.CaptureException(ex); }
                    };
                }

                if (grid.FilterRowCellRenderers != null)
                {
                    // Each key is removed before being added again so the custom text and numeric
                    // filter-row renderers replace the built-in ones instead of colliding with
                    // their keys.
                    grid.FilterRowCellRenderers.Remove("TextBox");
                    grid.FilterRowCellRenderers.Add("TextBox", new GridFilterRowTextBoxRendererExt());
                    grid.FilterRowCellRenderers.Remove("Numeric");
                    grid.FilterRowCellRenderers.Add("Numeric", new GridFilterRowNumericRendererExt());
                }

                grid.QueryColumnDragging += (sender, args) =>
                {
                    try
                    {
                        // Columns are refreshed only after a column is dropped in its new
                        // position; other drag stages are left alone.
                        if (args.Reason == QueryColumnDraggingReason.Dropped)
                        {
                            grid.RefreshColumns();
                        }
                    }
                    catch (Exception ex) { App.CaptureException(ex); }
                };

                grid.FilterChanging += DataGrid_FilterChanging;

                grid.Loaded += async (sender, args) =>
                {
                    try
                    {
                        if (grid.Tag is not GridDetailsType gridDetail) { return; }

                        // Loaded fires again whenever the grid re-enters the visual tree; the
                        // IsLoaded flag limits this setup to the first time.
                        if (gridDetail.IsLoaded) { return; }
                        gridDetail.IsLoaded = true;

                        UpdateRecordCount(grid);

                        // The short wait gives the grid time to create its View. If View is still
                        // null afterwards, the view events stay unsubscribed, because the flag is
                        // already set.
                        await Task.Delay(200);

                        if (grid.View != null)
                        {
                            // View events cover filtering and record edits that do not change the
                            // source collection.
                            grid.View.CollectionChanged += (s, e) => UpdateRecordCount(grid);
                            grid.View.RecordPropertyChanged += (s, e) => UpdateRecordCount(grid);
                        }

                        UpdateRecordCount(grid);
                    }
                    catch (Exception ex) { App.CaptureException(ex); }
                };

                // Example: snapshot [A,B,C], grid now [C,A',D] with A' of another column type. A'
                // is replaced in place by A giving [C,A,D], B is inserted at its snapshot index 1
                // giving [C,B,A,D], C is kept, and D is removed below, leaving [C,B,A].
                foreach (GridColumn initColumn in initColumns)
                {
                    GridColumn currentColumn = grid.Columns.FirstOrDefault(c => c.MappingName == initColumn.MappingName)!;

                    if (currentColumn == null)
                    {
                        grid.Columns.Insert(initColumns.IndexOf(initColumn), initColumn);
                    }
                    else if (currentColumn.GetType() != initColumn.GetType())
                    {
                        grid.Columns[grid.Columns.IndexOf(currentColumn)] = initColumn;
                    }
                }

                // Removes every column whose MappingName is not in the snapshot, so the grid ends
                // with exactly the snapshot's mapping names.
                var excess = grid.Columns.Where(x => !initColumns.Any(y => y.MappingName == x.MappingName)).ToList();
                if (excess.Any())
                {
                    for (int i = excess.Count() - 1; i >= 0; i--)
                    {
                        grid.Columns.Remove(excess[i]);
                    }
                }

                return initColumns;
            }
            catch (Exception ex)
            {
                // On failure the grid type is attached to the exception for reporting, and the
                // grid's current columns are returned instead of the snapshot.
                ex.Data.Add("grid_type", type.ToString());
                App.CaptureException(ex);
                return grid.Columns.ToList();
            }
        }

        /// <summary>
        /// Writes the grid's visible record count into the matching service counter and asks the
        /// navigation to show it. Invoke runs on the UI thread and blocks callers on other threads
        /// until done. View.Records holds only records passing current filters; before a View
        /// exists the full source is counted instead. For example, an Active grid filtered to 12 of
        /// 40 items stores 12, but stores 40 while View is null.
        /// </summary>
        public static void UpdateRecordCount(SfDataGrid grid)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (grid.Tag is not GridDetailsType gridDetail) { return; }

                    // A grid type without a case here sets no counter, yet ShowCount is still
                    // called for it.
                    switch (gridDetail.GridType)
                    {
                        case GridTypeCodeType.Active:
                            ItemService.ActiveViewCount = grid.View?.Records.Count ?? ItemService.ActiveItems.Count;
                            break;
                        case GridTypeCodeType.Scheduled:
                            ItemService.ScheduledViewCount = grid.View?.Records.Count ?? ItemService.ScheduledItems.Count;
                            break;
                        case GridTypeCodeType.Unsold:
                            ItemService.UnsoldViewCount = grid.View?.Records.Count ?? ItemService.UnsoldItems.Count;
                            break;
                        case GridTypeCodeType.Draft:
                            ItemService.DraftViewCount = grid.View?.Records.Count ?? ItemService.DraftItems.Count;
                            break;
                        case GridTypeCodeType.Queue:
                            ItemService.QueueViewCount = grid.View?.Records.Count ?? ItemService.QueueItems.Count;
                            break;
                        case GridTypeCodeType.Sold:
                            ItemService.SoldViewCount = grid.View?.Records.Count ?? ItemService.SoldItems.Count;
                            break;
                        case GridTypeCodeType.SyncDraft:
                            ItemService.SyncDraftViewCount = grid.View?.Records.Count ?? ItemService.SyncDraftItems.Count;
                            break;

                        case GridTypeCodeType.Orders:
                            OrderService.OrderViewCount = grid.View?.Records.Count ?? OrderService.Orders.Count;
                            break;

                        case GridTypeCodeType.Messages:
                            MessageService.MessageViewCount = grid.View?.Records.Count ?? MessageService.Messages.Count;
                            break;

                        case GridTypeCodeType.SyncQueue:
                            ItemService.SyncQueueViewCount = grid.View?.Records.Count ?? ItemService.SyncQueueItems.Count;
                            break;
                        case GridTypeCodeType.SyncScheduled:
                            ItemService.SyncScheduledViewCount = grid.View?.Records.Count ?? ItemService.SyncScheduledItems.Count;
                            break;
                    }

                    App.MainWindow.Navigation.ShowCount(gridDetail.GridType);
                });

            }
            catch (Exception ex) { App.CaptureException(ex); }
        }

        /// <summary>
        /// Filter_OnChanged => remove quotation mark and split it by space characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void DataGrid_FilterChanging(object sender, GridFilterEventArgs e)
        {
            try
            {
                // Only the ItemTitle, Title and SKU columns get the multi-term rewrite; other
                // columns filter as typed.
                if (e.Column.MappingName != "ItemTitle" && e.Column.MappingName != "Title" && e.Column.MappingName != "SKU")
                {
                    return;
                }

                if (e.FilterPredicates == null || !e.FilterPredicates.Any())
                {
                    return;
                }

                // Only a Contains first predicate is rewritten, using its value alone; any further
                // predicates are dropped by the rewrite.
                if (e.FilterPredicates[0].FilterType == FilterType.Contains)
                {
                    // Example: "size 10" red shoe yields the quoted term size 10. The rest, red
                    // shoe, is split into red and shoe, giving three AND-ed Contains predicates.
                    string text = e.FilterPredicates[0].FilterValue.ToString();
                    var newFilters = new List<string>();

                    // pick quotation first
                    string[] newText = Regex.Matches(text, @"""[^""]*""").Cast<Match>().Select(m => m.Value).ToArray();
                    if (newText.Any())
                    {
                        foreach (string t in newText)
                        {
                            newFilters.Add(t.Replace("\"", ""));
                            // Every occurrence of the quoted phrase is removed from the remaining
                            // text so its words are not split again; a lone unmatched quote mark
                            // stays in the text and ends up inside a plain term.
                            text = text.Replace(t, "").Trim();
                        }
                    }

                    // pick without quotation
                    if (text != "")
                    {
                        // Split is on single spaces, so runs of spaces produce empty terms.
                        newFilters.AddRange(text.Split(' '));
                    }

                    // Non-text columns keep their original predicates.
                    if (e.Column is not GridTextColumn) { return; }

                    e.FilterPredicates.Clear();

                    foreach (string newFilter in newFilters)
                    {
                        // With And, a row must contain every term, in any order.
                        e.FilterPredicates.Add(
                            new FilterPredicate()
                            {
                                FilterBehavior = FilterBehavior.StronglyTyped,
                                FilterType = FilterType.Contains,
                                FilterValue = newFilter,
                                PredicateType = PredicateType.And
                            }
                        );
                    }
                }
            }
            catch (Exception ex) { App.CaptureException(ex); }
        }
    }
}

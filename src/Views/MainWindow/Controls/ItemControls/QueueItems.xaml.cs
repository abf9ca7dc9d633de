/*
 * Code-behind for a WPF user control that lists queued items in a Syncfusion SfDataGrid and lets
 * the user upload, check, edit and remove them. A shared flag, LoadingInformation.Instance.Queue,
 * ties the pieces together: the upload and check actions set it before handing item IDs to
 * ItemService.Handler on a background task, and while it is set the grid blocks selection changes,
 * double-click actions and most context menus. HandleFolderChange filters the ProcessStatus column
 * for each queue folder, and ResetFilters_Click clears every other filter so that folder filter
 * survives. Inline editing spans two events: CurrentCellBeginEdit records the live row, a deep
 * copy and the edit type, and CurrentCellEndEdit writes the change to the stored item or restores
 * the copy, with LoadingInformation.Instance.InlineEdit held between them.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Utils;
using rensatro.Views.Item;
using rensatro.Views.Item.ManageItems;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.IconPacks;
using Notification.Wpf;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using rensatro.Services.Templates;

namespace rensatro.Views.MainWindow.Controls.ItemControls
{
	/// <summary>
	/// Interaction logic for QueueItems.xaml
	/// </summary>
	public partial class QueueItems
	{
		#region Member properties
		/// <summary>
		/// List of initial columns, needed by Reset-Button
		/// </summary>
		private List<GridColumn> InitialColumns { get; set; }

		/// <summary>
		/// Used for inline editing (on double click): Type of the edited column
		/// </summary>
		private GridItemColumnEditType InlineEditType { get; set; }

		// Used for inline editing (on double click): old value
		private ItemRowType InlineEditOldValue { get; set; }

		// Used for inline editing (on double click): Current editing row
		private ItemRowType CurrentEditRow { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// The grid handlers are attached before the grid is initialized, and any exception is
		/// captured rather than rethrown, so the control is still constructed if grid setup fails.
		/// </summary>
		public QueueItems()
		{
			InitializeComponent();

			try
			{
				// Prevent selection of items, while changing grid ...
				dgListings.SelectionChanging += (_, e) =>
				{
					// Because every change is cancelled while a queue run is active, the selection
					// stays fixed during an upload, whatever rows are clicked.
					if (LoadingInformation.Instance.Queue)
					{
						e.Cancel = true;
					}
				};

				// Prevent changing positions of first 3 grid columns
				dgListings.QueryColumnDragging += (_, e) =>
				{
					// No drag may start from the first three columns, and no column may be dropped
					// at index 0, 1 or 2.
					switch (e.Reason)
					{
						case QueryColumnDraggingReason.DragStarting:
							// e.From is the index of the dragged column, so a drag that starts on
							// column 2 is cancelled and one that starts on column 3 is allowed.
							if (e.From < 3)
							{
								e.Cancel = true;
							}

							break;
						case QueryColumnDraggingReason.Dragging:
						case QueryColumnDraggingReason.Dropping:
							// A drag or drop whose target index is 0, 1 or 2 is refused, so no
							// other column can take one of the first three places.
							if (e.To < 3)
							{
								e.Cancel = true;
							}

							break;
					}
				};

				// Initialize the data grid
				InitialColumns = DataGridHelper.InitGrid(dgListings, GridTypeCodeType.Queue);

				// For inline editing ...
				Binding editBinding = new Binding { Source = EditGridSwitch, Path = new PropertyPath("IsOn") };
				// Every listed column gets the same binding, so AllowEditing on all of them
				// follows EditGridSwitch.IsOn, and turning the switch off disables inline editing
				// everywhere.
				string[] columnsEditable = { "Quantity", "StartPriceValue", "PrivateNotes", "Title", "SKU", "ProductIdentificationValue" };
				foreach (string columnMapping in columnsEditable)
				{
					// A mapping name with no matching column returns null and is skipped, so the
					// list may name columns the grid does not have.
					if (dgListings.Columns[columnMapping] != null)
					{
						BindingOperations.SetBinding(dgListings.Columns[columnMapping], GridColumnBase.AllowEditingProperty, editBinding);
					}
				}
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
			}
		}
		#endregion

		#region Actions from Left tab navigation area selection
		/// <summary>
		/// Called from the left navigation. The view is wrapped in BeginInit/EndInit so the filter
		/// changes are applied together, and EndInit runs in finally so the view is reopened even
		/// if adding a predicate throws. Any tag not listed leaves ProcessStatus unfiltered.
		/// </summary>
		public void HandleFolderChange(string selectedFolderTag)
		{
			try
			{
				// Invoke at Send priority runs the delegate synchronously on the UI thread before
				// the method goes on.
				Application.Current.Dispatcher?.Invoke(DispatcherPriority.Send, delegate ()
				{
					dgListings?.View?.BeginInit();
				});

				// Clear selections, make operations faster
				if (dgListings.SelectedItems.Count > 1000)
				{
					dgListings.ClearSelections(false);
				}

				// Clearing first keeps the predicates of the previously selected folder from
				// adding up with the new ones.
				dgListings.ClearFilter("ProcessStatus");

				switch (selectedFolderTag)
				{
					case "Items.Local.Queue.WaitingForUpload":
						// With two Or predicates, a row passes if its status equals either value,
						// so this folder shows both None and Running items.
						dgListings.Columns["ProcessStatus"].FilterPredicates.Add(new FilterPredicate
						{
							FilterType = FilterType.Equals,
							FilterValue = ProcessStatusCodeType.None.ToString(),
							PredicateType = PredicateType.Or
						});
						dgListings.Columns["ProcessStatus"].FilterPredicates.Add(new FilterPredicate
						{
							FilterType = FilterType.Equals,
							FilterValue = ProcessStatusCodeType.Running.ToString(),
							PredicateType = PredicateType.Or
						});
						break;
					case "Items.Local.Queue.Error":
						dgListings.Columns["ProcessStatus"].FilterPredicates.Add(new FilterPredicate
						{
							FilterType = FilterType.Equals,
							FilterValue = ProcessStatusCodeType.Error.ToString(),
							PredicateType = PredicateType.Or
						});
						break;
					case "Items.Local.Queue.Success":
						dgListings.Columns["ProcessStatus"].FilterPredicates.Add(new FilterPredicate
						{
							FilterType = FilterType.Equals,
							FilterValue = ProcessStatusCodeType.Success.ToString(),
							PredicateType = PredicateType.Or
						});
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
			}
			finally
			{
				Application.Current.Dispatcher?.Invoke(DispatcherPriority.Send, delegate ()
				{
					dgListings?.View?.RefreshFilter();
					dgListings?.View?.EndInit();
				});
			}
		}
		#endregion

		#region Actions from context menu
		// Starts a complete upload ...
		private async void StartUploadAll_Click(object sender, RoutedEventArgs e)
		{
			// The Queue flag doubles as a re-entrancy guard: a second click while a run is active
			// returns at once. This method clears the flag itself only when there is nothing to
			// upload.
			try
			{
				if (LoadingInformation.Instance.Queue)
				{
					return;
				}

				LoadingInformation.Instance.Queue = true;
				// Switching edit mode off also turns off AllowEditing on the editable columns
				// through the binding set in the constructor, so no cell can be edited during the
				// run.
				EditGridSwitch.IsOn = false;

				// Reset filters ...
				ResetFilters_Click(null, null);

				List<string> itemIds = ItemService.GetAvailableQueueItems();
				if (itemIds == null || !itemIds.Any())
				{
					LoadingInformation.Instance.Queue = false;
					return;
				}

				// The lambda runs on a thread-pool thread, so GetTimerInterval is called there as
				// well. That is why GetTimerInterval reads its combo boxes through the dispatcher.
				await Task.Run(() => ItemService.Handler.StartManualUpload(itemIds, GetTimerInterval(), false));
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
			}
		}

		// Starts upload with only selected rows ...
		private async void StartUploadSelected_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (LoadingInformation.Instance.Queue)
				{
					return;
				}

				LoadingInformation.Instance.Queue = true;
				EditGridSwitch.IsOn = false;

				// Reset filters ...
				ResetFilters_Click(null, null);

				// The IDs come from the selected rows, which cannot change once the Queue flag is
				// set.
				List<string> selectedRows = dgListings.SelectedItems?.Select(selectedItem => ((ItemRowType)selectedItem).ItemID).ToList();

				if (selectedRows == null || !selectedRows.Any())
				{
					LoadingInformation.Instance.Queue = false;
					return;
				}

				await Task.Run(() => ItemService.Handler.StartManualUpload(selectedRows, GetTimerInterval(), false));
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
			}
		}

		private void StopUpload_Click(object sender, RoutedEventArgs e)
		{
			ItemService.Handler.StopUpload();
		}

		private void ClearFinished_Click(object sender, RoutedEventArgs e)
		{
			ItemService.DeleteAllFinishedQueueItems();
		}

		/// <summary>
		/// Returns the chosen interval in milliseconds. The tag of the selected timer item holds
		/// minutes, or "Own" to use the numeric box. For example, tag "1.5" gives 1.5 * 60000 =
		/// 90000, and an own value shown as "2,5" becomes "2.5" and gives 150000. Unparseable text
		/// gives 0.
		/// </summary>
		private int GetTimerInterval()
		{
			string selectedTimerItem = "0";

			// Dispatcher.Invoke is needed because this method is reached from a Task.Run lambda,
			// off the UI thread.
			Application.Current.Dispatcher.Invoke(delegate ()
			{
				selectedTimerItem = (CmbTimer.SelectedItem as ComboBoxItem).Tag.ToString();
				if (selectedTimerItem == "Own")
				{
					selectedTimerItem = NudOwnIntervalTimer.Value.ToString().Replace(",", ".");
				}
			});

			// The comma is replaced beforehand because, with NumberStyles.Any and the invariant
			// culture, a comma is read as a thousands separator, so "2,5" would parse as 25.
			if (double.TryParse(selectedTimerItem, NumberStyles.Any, CultureInfo.InvariantCulture, out double interval))
			{
				// The cast truncates toward zero, so fractions of a millisecond are dropped.
				return (int)(interval * 60000);
			}

			return 0;
		}

		/// <summary>
		/// Double-clicking does nothing while inline edit mode is on, because the click then
		/// belongs to cell editing. It also does nothing during a queue run, where a toast is
		/// shown, and on the selection check box. The action comes from DraftDoubleClickAction, and
		/// values without a case do nothing.
		/// </summary>
		private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (EditGridSwitch.IsOn)
				{
					return;
				}

				if (LoadingInformation.Instance.Queue)
				{
					NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("noeditisuploading"), NotificationType.Information);
					return;
				}

				// A click on the check box template reaches this handler with the template's
				// Border as OriginalSource.
				if ((e.OriginalSource as Border)?.TemplatedParent is CheckBox)
				{
					return;
				}

				ItemRowType row = DataGridHelper.GetDataRowFromGrid<ItemRowType>(sender, e);
				if (row == null)
				{
					return;
				}

				switch (SettingsHelper.Settings.DataGridSettings.DraftDoubleClickAction)
				{
					case GridDoubleClickActionCodeType.ShowItem:
						// The second argument is true for every row whose upload has not
						// succeeded.
						ShowItem.OpenWindow(ItemService.GetLocalItem(row.ItemID), row.ProcessStatus != ProcessStatusCodeType.Success);
						break;
					case GridDoubleClickActionCodeType.ReviseItem:
						ManageItem manageItemWindow = new ManageItem(row.ItemID, ItemActionCodeType.Revise, ItemSourceCodeType.Local)
						{
							Owner = App.MainWindow
						};
						manageItemWindow.ShowDialog();
						break;
				}
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
				ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
			}
		}

		private void ClearAllErrorMessages(object sender, RoutedEventArgs e)
		{
			ItemService.ResetAllQueueErrorMessages();
		}

		/// <summary>
		/// Follows the same guard and reset steps as StartUploadAll_Click. It takes the check-queue
		/// items and passes interval 0 and true where uploads pass the timer interval and false.
		/// </summary>
		private async void CheckItems_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (LoadingInformation.Instance.Queue)
				{
					return;
				}

				LoadingInformation.Instance.Queue = true;
				EditGridSwitch.IsOn = false;

				// Reset filters ...
				ResetFilters_Click(null, null);

				List<string> itemIds = ItemService.GetAvailableCheckQueueItems();
				if (itemIds == null || !itemIds.Any())
				{
					LoadingInformation.Instance.Queue = false;
					return;
				}

				await Task.Run(() => ItemService.Handler.StartManualUpload(itemIds, 0, true));
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
			}
		}
		#endregion

		#region Handling inline grid editing
		/// <summary>
		/// cancel starts as true and becomes false only on the paths that allow the edit. The
		/// finally block then cancels the edit and clears InlineEdit on every early return and on
		/// any exception, which the empty catch swallows.
		/// </summary>
		private void DgListings_CurrentCellBeginEdit(object sender, CurrentCellBeginEditEventArgs e)
		{
			bool cancel = true;

			try
			{
				// Check, if user wants to change process status inline ...
				if (e.RowColumnIndex.RowIndex == 1)
				{
					// Filter column header input (ProcessStatus) results
					string columnMapping = e.Column.MappingName;
					// Per the comment above, RowIndex 1 is the filter row. Filter input is allowed
					// except in these columns, and it sets no inline-edit state.
					if (columnMapping is "IsSelected" or "Action" or "GalleryURL" or "ListingType" or "ProcessStatus")
					{
						return;
					}

					cancel = false;
					return;
				}

				if (LoadingInformation.Instance.InlineEdit)
				{
					return;
				}

				// Set before the checks below. If the edit is refused, finally clears it;
				// otherwise CurrentCellEndEdit clears it.
				LoadingInformation.Instance.InlineEdit = true;

				if (sender is not SfDataGrid grid)
				{
					return;
				}

				// get current visible column index.
				int visibleColumnIndex = GridIndexResolver.ResolveToGridVisibleColumnIndex(grid, e.RowColumnIndex.ColumnIndex);
				// The column index is turned into a visible column index and the grid row index
				// into a record index, because grid row indexes also count the header and filter
				// rows.
				int rowIndex = GridIndexResolver.ResolveToRecordIndex(grid, e.RowColumnIndex.RowIndex);

				if ((visibleColumnIndex < 0 || visibleColumnIndex >= grid.Columns.Count) || rowIndex < 0)
				{
					return;
				}

				// When the grid is grouped, the index points into the top-level display elements,
				// which also hold group headers. The IsRecords check stops the edit on such
				// entries.
				NodeEntry dataRow = grid.View.GroupDescriptions.Count == 0 ? grid.View.Records[rowIndex] : grid.View.TopLevelGroup.DisplayElements[rowIndex];
				if (!dataRow.IsRecords)
				{
					return;
				}

				ItemRowType itemRowType = (dataRow as RecordEntry)?.Data as ItemRowType;
				CurrentEditRow = itemRowType;
				// CurrentEditRow is the live row object the editor writes into. The deep copy is
				// the snapshot CurrentCellEndEdit compares against and restores from.
				InlineEditOldValue = itemRowType.DeepCopy();

				string currentCellMappingName = grid.Columns[visibleColumnIndex].MappingName;
				switch (currentCellMappingName)
				{
					case "Quantity":
						InlineEditType = GridItemColumnEditType.Quantity;
						break;
					case "StartPriceValue":
						InlineEditType = GridItemColumnEditType.Price;
						break;
					case "PrivateNotes":
						InlineEditType = GridItemColumnEditType.PrivateNotes;
						break;
					case "Title":
						InlineEditType = GridItemColumnEditType.Title;
						break;
					case "SKU":
						InlineEditType = GridItemColumnEditType.SKU;
						break;
					case "ProductIdentificationValue":
						InlineEditType = GridItemColumnEditType.ProductIdentificationValue;
						break;
				}

				// Private notes skip every restriction below. For example, on a row with
				// VariationStatus 1, a Title edit is allowed while a Quantity or price edit shows
				// a warning and is cancelled.
				if (InlineEditType != GridItemColumnEditType.PrivateNotes)
				{
					// Cannot be revised with variation, exclude price and stock (only title is allowed) ...
					if (itemRowType.VariationStatus > 0 && InlineEditType != GridItemColumnEditType.Title)
					{
						NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("valuecannotberevisedbecausevariation"), NotificationType.Warning);
						return;
					}

					// Cannot be revised with no product type defined ...
					if (itemRowType.ProductIdentificationType == null && InlineEditType == GridItemColumnEditType.ProductIdentificationValue)
					{
						NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("valuecannotberevisedbecausenoproducttypedefined"), NotificationType.Warning);
						return;
					}

					// Cannot be revised with Chinese listing type ...
					if (itemRowType.ListingType == "Chinese" && InlineEditType == GridItemColumnEditType.Quantity)
					{
						NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("valuecannotberevisedbecauseauction"), NotificationType.Warning);
						return;
					}
				}

				// Edit allowed at this point ...
				cancel = false;
			}
			catch (Exception)
			{
			}
			finally
			{
				if (cancel)
				{
					e.Cancel = true;
					LoadingInformation.Instance.InlineEdit = false;
				}
			}
		}

		/// <summary>
		/// Works on the row and snapshot stored by CurrentCellBeginEdit and returns at once without
		/// them. An unchanged value returns early with success still true, so nothing is saved or
		/// reset, but the finally block still clears the edit state and refreshes the view.
		/// </summary>
		private void DgListings_CurrentCellEndEdit(object sender, CurrentCellEndEditEventArgs e)
		{
			if (InlineEditOldValue == null || CurrentEditRow == null)
			{
				return;
			}

			ItemRowType editRow = CurrentEditRow;
			bool success = true;

			try
			{
				switch (InlineEditType)
				{
					case GridItemColumnEditType.Title:
						// An empty or whitespace title counts as a failure, so the finally block
						// restores the old title.
						if (string.IsNullOrWhiteSpace(editRow.Title))
						{
							success = false;
							return;
						}

						if (editRow.Title == InlineEditOldValue.Title)
						{
							return;
						}

						break;
					case GridItemColumnEditType.SKU:
						if (editRow.SKU == InlineEditOldValue.SKU)
						{
							return;
						}

						break;
					case GridItemColumnEditType.Quantity:
						if (editRow.Quantity == InlineEditOldValue.Quantity)
						{
							return;
						}

						break;
					case GridItemColumnEditType.Price:
						if (editRow.StartPriceValue == InlineEditOldValue.StartPriceValue)
						{
							return;
						}

						break;
					case GridItemColumnEditType.ProductIdentificationValue:
						if (editRow.ProductIdentificationValue == InlineEditOldValue.ProductIdentificationValue)
						{
							return;
						}

						break;
					case GridItemColumnEditType.PrivateNotes:
						if (editRow.PrivateNotes == InlineEditOldValue.PrivateNotes)
						{
							return;
						}

						break;
				}

				// Revise value at this point ...
				RensatroItemType item = ItemService.GetLocalItem(editRow.ItemID);
				// An item that can no longer be loaded is treated as a failure and the row value
				// is reset.
				if (item == null)
				{
					success = false;
					return;
				}

				switch (InlineEditType)
				{
					case GridItemColumnEditType.PrivateNotes:
						item.PrivateNotes = editRow.PrivateNotes;
						break;
					case GridItemColumnEditType.Price:
						// The current price (an item not yet listed has none) and the start price both
						// get the new value. A missing StartPrice is created first, using the item's currency.
						item.EbayItemType.SellingStatus?.CurrentPrice?.Value = editRow.StartPriceValue;
						if (item.EbayItemType.StartPrice == null)
						{
							item.EbayItemType.StartPrice = new AmountType { CurrencyID = item.EbayItemType.Currency };
						}

						item.EbayItemType.StartPrice.Value = editRow.StartPriceValue;
						// Only the price case runs UpdateTemplateEngineDescription, and the item
						// it returns replaces item before saving.
						item = TemplateEngineHelper.UpdateTemplateEngineDescription(item);
						break;
					case GridItemColumnEditType.Quantity:
						item.EbayItemType.Quantity = editRow.Quantity;
						// Both the listed quantity and the available quantity get the same new
						// value.
						item.EbayItemType.QuantityAvailable = editRow.Quantity;
						break;
					case GridItemColumnEditType.Title:
						item.EbayItemType.Title = editRow.Title;
						break;
					case GridItemColumnEditType.SKU:
						item.EbayItemType.SKU = editRow.SKU;
						break;
					case GridItemColumnEditType.ProductIdentificationValue:
						// The row's ProductIdentificationType picks the field to set, and
						// CurrentCellBeginEdit refused the edit when it was null. Any other type
						// changes no field but the item is still saved with a new LastUpdate.
						switch (editRow.ProductIdentificationType)
						{
							case "EAN":
								item.EbayItemType.ProductListingDetails.EAN = editRow.ProductIdentificationValue;
								break;
							case "ISBN":
								item.EbayItemType.ProductListingDetails.ISBN = editRow.ProductIdentificationValue;
								break;
							case "UPC":
								item.EbayItemType.ProductListingDetails.UPC = editRow.ProductIdentificationValue;
								break;
						}

						break;
				}

				item.LastUpdate = DateTime.UtcNow;
				// success takes the result of SetItem, so a false return triggers the reset below
				// just as an exception does.
				success = ItemService.SetItem(item);
			}
			catch (Exception ex)
			{
				success = false;
				App.CaptureException(ex);
			}
			finally
			{
				// Reset, if this wasn't ok ...
				if (!success && editRow != null)
				{
					// Only the field of the current edit type is restored from the snapshot.
					// UpdatePropertyChanged then makes the grid show the restored value.
					switch (InlineEditType)
					{
						case GridItemColumnEditType.Price:
							editRow.StartPriceValue = InlineEditOldValue.StartPriceValue;
							break;
						case GridItemColumnEditType.Quantity:
							editRow.Quantity = InlineEditOldValue.Quantity;
							break;
						case GridItemColumnEditType.PrivateNotes:
							editRow.PrivateNotes = InlineEditOldValue.PrivateNotes;
							break;
						case GridItemColumnEditType.SKU:
							editRow.SKU = InlineEditOldValue.SKU;
							break;
						case GridItemColumnEditType.Title:
							editRow.Title = InlineEditOldValue.Title;
							break;
						case GridItemColumnEditType.ProductIdentificationValue:
							editRow.ProductIdentificationValue = InlineEditOldValue.ProductIdentificationValue;
							break;
					}

					NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("valuewasnotrevisedandreset"), NotificationType.Error);

					// Notify about property change ...
					editRow.UpdatePropertyChanged();
				}

				CurrentEditRow = null;
				LoadingInformation.Instance.InlineEdit = false;

				// The view is refreshed after every edit, changed or not.
				Application.Current.Dispatcher.Invoke(delegate ()
				{
					dgListings.View.Refresh();
				});
			}
		}
		#endregion

		#region Handling context menu for columns (header and cells)
		/// <summary>
		/// Only header menus are replaced, and only when no queue run is active. For them the
		/// grid-settings items are shown instead of the default menu.
		/// </summary>
		private void DgListings_GridContextMenuOpening(object sender, GridContextMenuEventArgs e)
		{
			if (e.ContextMenuType != ContextMenuType.Header || LoadingInformation.Instance.Queue)
			{
				return;
			}

			e.Handled = true;

			ContextMenu menu = new ContextMenu();
			GridSettingsMenu().ForEach(x => menu.Items.Add(x));

			e.ContextMenu = menu;
			e.ContextMenu.IsOpen = true;
		}
		#endregion

		#region Handling context menu for items/rows
		/// <summary>
		/// The upload and check actions call this with null arguments, which it does not use.
		/// ProcessStatus is skipped so the folder filter set by HandleFolderChange stays in place.
		/// </summary>
		private void ResetFilters_Click(object sender, RoutedEventArgs e)
		{
			foreach (GridColumn column in dgListings.Columns)
			{
				// Except process status, we want to filter for Error/Success sheets seperately ...
				if (column.MappingName == "ProcessStatus")
				{
					continue;
				}

				dgListings.ClearFilter(column);
			}

			GridHelper.RefreshColumns(dgListings);
		}

		private void DataGridRow_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			if (LoadingInformation.Instance.Queue)
			{
				return;
			}

			// With more than one selected row the multi-item menu opens. With zero or one, the
			// menu is built for the row under the pointer.
			if (dgListings.SelectedItems.Count > 1)
			{
				OpenContextMenuMultipleItems(sender, e);
			}
			else
			{
				OpenContextMenuOneItem(sender, e);
			}
		}

		private void OpenContextMenuOneItem(object sender, ContextMenuEventArgs e)
		{
			try
			{
				e.Handled = true;

				ItemRowType row;
				// The right-click source may be the cell or a text block inside it, and both carry
				// the row as DataContext. Any other source returns with e.Handled already true, so
				// no menu opens.
				switch (e.Source)
				{
					case GridCell:
						row = ((GridCell)e.Source).DataContext as ItemRowType;
						break;
					case TextBlock:
						row = (((TextBlock)e.Source)?.DataContext) as ItemRowType;
						break;
					default:
						return;
				}

				if (row == null)
				{
					return;
				}

				ContextMenu contextMenu = new ContextMenu();

				contextMenu.Items.Add(ActionMenuItems());

				contextMenu.Items.Add(Items.ShowItemDetailsButton(row));

				MenuItem reviseItemButton = Items.ReviseItemButton(row);
				// Revising is disabled for rows whose upload has already succeeded.
				if (row.ProcessStatus == ProcessStatusCodeType.Success || LoadingInformation.Instance.Queue)
				{
					reviseItemButton.IsEnabled = false;
				}

				contextMenu.Items.Add(reviseItemButton);

				contextMenu.Items.Add(Items.SimilarItemButton(row));

				contextMenu.Items.Add(new Separator());

				contextMenu.Items.Add(Items.NewItemButton());

				contextMenu.Items.Add(Items.CopyItemToDraftButton(row));
				contextMenu.Items.Add(Items.AddToFolderMenu(new List<ItemRowType> { row }, ItemStatusCodeType.Queue));

				List<MenuItem> syncOptions = new List<MenuItem>
				{
					Items.CopyItemsToSyncDraftButton(dgListings),
					Items.CopyItemsToSyncQueueButton(dgListings),
					Items.CopyItemsToSyncSchedulerButton(dgListings)
				};

				contextMenu.Items.Add(Items.SyncItemsMenu(syncOptions));

				// The row travels to RemoveItemClicked through DataContext. A succeeded row is
				// labelled "remove" and any other "delete".
				MenuItem deleteRowButton = new MenuItem
				{
					DataContext = row,
					Header = ManageData.FindResource(row.ProcessStatus == ProcessStatusCodeType.Success ? "remove" : "delete"),
					Icon = new PackIconMaterial
					{
						Kind = PackIconMaterialKind.DeleteForeverOutline,
						HorizontalAlignment = HorizontalAlignment.Center,
					},
					IsEnabled = !LoadingInformation.Instance.Queue,
				};

				deleteRowButton.Click += RemoveItemClicked;
				contextMenu.Items.Add(deleteRowButton);
				contextMenu.Items.Add(new Separator());

				contextMenu.Items.Add(Items.ExportAsCSVButton(dgListings));

				MenuItem manageImagesButton = Items.ManageImagesButton(dgListings);
				manageImagesButton.IsEnabled = !LoadingInformation.Instance.Queue;
				contextMenu.Items.Add(manageImagesButton);

				contextMenu.Items.Add(new Separator());

				contextMenu.Items.Add(Items.ToggleInlineEditButton(EditGridSwitch));
				contextMenu.Items.Add(Items.GridSettingsMenu(GridSettingsMenu()));
				contextMenu.Items.Add(Items.OpenSettingsButton());

				FrameworkElement element = e.Source as FrameworkElement;
				element.ContextMenu = contextMenu;
				element.ContextMenu.IsOpen = true;
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
			}
		}

		/// <summary>
		/// Only rows that have not succeeded ask for confirmation. Succeeded rows are deleted from
		/// the queue at once.
		/// </summary>
		private async void RemoveItemClicked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (((MenuItem)sender).DataContext is not ItemRowType row)
				{
					return;
				}

				// Confirm removal ...
				if (row.ProcessStatus != ProcessStatusCodeType.Success)
				{
					MetroDialogSettings diagSettings = new MetroDialogSettings
					{
						AffirmativeButtonText = ManageData.FindResource("delete"),
						NegativeButtonText = ManageData.FindResource("cancel"),
						ColorScheme = MetroDialogColorScheme.Accented,
						AnimateHide = false,
						AnimateShow = false
					};

					MessageDialogResult result = await DialogManager.ShowMessageAsync(App.MainWindow, ManageData.FindResource("areyousure"),
						ManageData.FindResource("deleteitemfromqueuetext"), MessageDialogStyle.AffirmativeAndNegative, diagSettings);

					if (result != MessageDialogResult.Affirmative)
					{
						return;
					}
				}

				ItemService.DeleteItems(new List<string> { row.ItemID }, ItemStatusCodeType.Queue);
				NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("itemsdeleted"), NotificationType.Success);
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
				ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
			}
		}

		/// <summary>
		/// e.Handled is set only after the menu is open, so an exception while building it leaves
		/// the event unhandled.
		/// </summary>
		private void OpenContextMenuMultipleItems(object sender, ContextMenuEventArgs e)
		{
			try
			{
				ContextMenu contextMenu = new ContextMenu();
				contextMenu.Items.Add(ActionMenuItems());
				contextMenu.Items.Add(Items.ShowItemsButton(dgListings));
				contextMenu.Items.Add(Items.ReviseItemsButton(dgListings));

				contextMenu.Items.Add(new Separator());

				contextMenu.Items.Add(Items.CopyItemsToDraftButton(dgListings));
				contextMenu.Items.Add(Items.AddToFolderMenu(dgListings.SelectedItems.OfType<ItemRowType>().ToList(), ItemStatusCodeType.Queue));

				List<MenuItem> syncOptions = new List<MenuItem>
				{
					Items.CopyItemsToSyncDraftButton(dgListings),
					Items.CopyItemsToSyncQueueButton(dgListings),
					Items.CopyItemsToSyncSchedulerButton(dgListings)
				};

				contextMenu.Items.Add(Items.SyncItemsMenu(syncOptions));

				MenuItem deleteButton = Items.DeleteLocalItemsButton(dgListings);
				deleteButton.IsEnabled = !LoadingInformation.Instance.Queue;
				contextMenu.Items.Add(deleteButton);

				contextMenu.Items.Add(new Separator());

				contextMenu.Items.Add(Items.ExportAsCSVButton(dgListings));
				contextMenu.Items.Add(Items.ManageImagesButton(dgListings));

				contextMenu.Items.Add(new Separator());

				contextMenu.Items.Add(Items.ToggleInlineEditButton(EditGridSwitch));
				contextMenu.Items.Add(Items.GridSettingsMenu(GridSettingsMenu()));
				contextMenu.Items.Add(Items.OpenSettingsButton());

				FrameworkElement element = e.Source as FrameworkElement;
				element.ContextMenu = contextMenu;
				element.ContextMenu.IsOpen = true;

				e.Handled = true;
			}
			catch (Exception ex)
			{
				App.CaptureException(ex);
				ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Built anew by each caller, so the header menu and both row menus get their own list from
		/// separate Items calls.
		/// </summary>
		private List<MenuItem> GridSettingsMenu()
		{
			return new List<MenuItem>
			{
				Items.RemoveGridFiltersButton(ResetFilters_Click),
				Items.RefreshGridViewButton(dgListings),
				Items.ManageGridColumnsMenu(dgListings),
				Items.ResetGridColumnsButton(dgListings, InitialColumns)
			};
		}

		/// <summary>
		/// The upload entries lead to handlers that return at once while a queue run is active, so
		/// clicking them during a run has no effect.
		/// </summary>
		private MenuItem ActionMenuItems()
		{
			MenuItem actionSubMenu = new MenuItem { Header = ManageData.FindResource("selectaction"), Icon = new PackIconMaterial { Kind = PackIconMaterialKind.FormatListText, HorizontalAlignment = HorizontalAlignment.Center } };

			MenuItem uploadSelectedRowsButton = new MenuItem { Header = ManageData.FindResource("uploadselectedonly"), Icon = new PackIconMaterial { Kind = PackIconMaterialKind.CloudUploadOutline, HorizontalAlignment = HorizontalAlignment.Center } };
			uploadSelectedRowsButton.Click += StartUploadSelected_Click;
			actionSubMenu.Items.Add(uploadSelectedRowsButton);

			MenuItem uploadAllButton = new MenuItem { Header = ManageData.FindResource("uploadall"), Icon = new PackIconMaterial { Kind = PackIconMaterialKind.CloudUploadClockOutline, HorizontalAlignment = HorizontalAlignment.Center } };
			uploadAllButton.Click += StartUploadAll_Click;
			actionSubMenu.Items.Add(uploadAllButton);

			MenuItem removeSuccessfulUploadsButton = new MenuItem { Header = ManageData.FindResource("removefinished"), Icon = new PackIconMaterial { Kind = PackIconMaterialKind.DeleteForeverOutline, HorizontalAlignment = HorizontalAlignment.Center } };
			removeSuccessfulUploadsButton.Click += ClearFinished_Click;
			actionSubMenu.Items.Add(removeSuccessfulUploadsButton);

			MenuItem clearAllErrorsButton = new MenuItem { Header = ManageData.FindResource("resetallerrormessages"), Icon = new PackIconMaterial { Kind = PackIconMaterialKind.CloseBoxMultipleOutline, HorizontalAlignment = HorizontalAlignment.Center } };
			clearAllErrorsButton.Click += ClearAllErrorMessages;
			actionSubMenu.Items.Add(clearAllErrorsButton);

			return actionSubMenu;
		}
		#endregion
	}
}

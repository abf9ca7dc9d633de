/*
 * Downloads an eBay item by the typed ID and returns it, together with the chosen sections, as the
 * child window's result. An ID that is blank or not found, or a failed call, shows a message in
 * the window and leaves it open.
 */
using System;
using System.Windows;
using rensatro.Models.Exceptions;
using rensatro.Models.Helper;
using rensatro.Services;
using rensatro.Services.Data;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Downloads an eBay item by its ID for ManageItem.ImportItem. The result carries the item and the
/// sections to import; with the sections hidden, every section is imported.
/// </summary>
public partial class ImportItemDataChildWindow
{
	public string ItemID { get; set; }

	public ItemDataImportType Selection { get; set; } = new ItemDataImportType();

	public ImportItemDataChildWindow(bool showSections)
	{
		InitializeComponent();
		DataContext = this;
		// When the sections panel is hidden, Selection keeps the values it was created with.
		PnlSections.Visibility = showSections ? Visibility.Visible : Visibility.Collapsed;
		// Focus is set once the window has loaded, so the ID can be typed straight away.
		Loaded += (s, e) => TbItemID.Focus();
	}

	private async void Import_Click(object sender, RoutedEventArgs e)
	{
		if (string.IsNullOrWhiteSpace(ItemID))
		{
			TbError.Text = ManageData.FindResource("youhavetofilloutmandatoryfields");
			return;
		}

		try
		{
			BtnImport.IsEnabled = false;
			TbError.Text = null;
			// The ID is trimmed first; a null item means it was not found, and the window stays
			// open.
			Selection.ItemData = await ItemService.GetEbayItemTypeCall(ItemID.Trim(), true);
			if (Selection.ItemData == null)
			{
				TbError.Text = ManageData.FindResource("itemnotfound");
				return;
			}

			ChildWindowResult = Selection;
			Close();
		}
		catch (RensatroException ex)
		{
			// The error's own message is shown when it has one; otherwise a general text is shown.
			// Other exceptions are logged as well.
			TbError.Text = ex.Error?.ErrorMessage ?? ManageData.FindResource("somethingwentwrong");
		}
		catch (Exception ex)
		{
			TbError.Text = ManageData.FindResource("somethingwentwrong");
			App.CaptureException(ex);
		}
		finally
		{
			BtnImport.IsEnabled = true;
		}
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}

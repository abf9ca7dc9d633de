/*
 * Lists the items of ItemService's draft, queue, scheduled, active, unsold and sold collections in
 * one grid. Selecting a row looks up the local item and previews its eBay description. Load, or a
 * double-click, copies that previewed text into SelectedDescription and closes the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using rensatro.Models;
using rensatro.Services;
using MahApps.Metro.Controls;

namespace rensatro.Views.Templates;

/// <summary>
/// Picks a stored item and hands back its description (SelectedDescription), with a preview.
/// </summary>
public partial class LoadDescription : MetroWindow
{
    #region Properties

    /// <summary>
    /// The description of the chosen item; null when the window was cancelled.
    /// </summary>
    public string SelectedDescription { get; private set; }

    private string PreviewDescription { get; set; }

    #endregion

    public LoadDescription()
    {
        InitializeComponent();
        // ToList takes a snapshot, so the grid does not follow later changes to these collections.
        DgItems.ItemsSource = ItemService.DraftItems
                                         .Concat(ItemService.QueueItems)
                                         .Concat(ItemService.ScheduledItems)
                                         .Concat(ItemService.ActiveItems)
                                         .Concat(ItemService.UnsoldItems)
                                         .Concat(ItemService.SoldItems)
                                         .ToList();
    }

    #region Helpers

    private string GetDescription(ItemRowType row)
    {
        // Null when no row is selected, when the local item is not found, or when it has no
        // EbayItemType or description.
        return row == null ? null : ItemService.GetLocalItem(row.ItemID)?.EbayItemType?.Description;
    }

    #endregion

    #region Events

    private void DgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            PreviewDescription = GetDescription(DgItems.SelectedItem as ItemRowType);
            // With no description the preview is cleared to an empty page.
            Browser.SetHTML(PreviewDescription ?? string.Empty);
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
        }
    }

    private void Load_Click(object sender, RoutedEventArgs e)
    {
        if (DgItems.SelectedItem == null)
            return;

        // Uses the text fetched on selection, so a selected item without a description returns
        // null, just like a cancelled window.
        SelectedDescription = PreviewDescription;
        Close();
    }

    private void DgItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        Load_Click(sender, e);
    }

    private void Window_Closed(object sender, EventArgs e)
    {
        Browser?.Dispose();
    }

    #endregion
}

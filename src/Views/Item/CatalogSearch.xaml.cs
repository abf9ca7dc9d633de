/*
 * Searches the eBay catalog with the typed query and chosen search kind, and shows the products
 * found in the grid. Pressing Enter in the query box starts the same search. The selected product
 * opens in a modal item editor owned by this window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using rensatro.Models.Ebay;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Views.Item.ManageItems;

namespace rensatro.Views.Item
{
    /// <summary>
    /// Searches the eBay catalog by keywords, MPN, GTIN or category IDs; the chosen product opens
    /// as a new listing in the item editor, which loads its details and pictures.
    /// </summary>
    public partial class CatalogSearch : MetroWindow
    {
        public CatalogSearch()
        {
            InitializeComponent();
            // Every CatalogSearchCodeType value is offered, and the first one is selected.
            CbSearchType.ItemsSource = Enum.GetValues(typeof(CatalogSearchCodeType));
            CbSearchType.SelectedIndex = 0;
        }

        private async void Search_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TbQuery.Text))
            {
                return;
            }

            BtnSearch.IsEnabled = false;
            // The button is turned off for the whole request so the search cannot run twice at
            // once.
            await NotificationService.RunShowingErrors(async () =>
            {
                // The request uses the site from the account settings and the current account's
                // ID.
                SearchResponse response = await new SearchRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID))
                    .Execute(TbQuery.Text.Trim(), (CatalogSearchCodeType)CbSearchType.SelectedItem);
                DgProducts.ItemsSource = response.Products;
            });
            BtnSearch.IsEnabled = true;
        }

        private void Query_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter runs the same handler as the button, including its check for a blank
                // query.
                Search_Click(sender, e);
            }
        }

        private void NewItem_Click(object sender, RoutedEventArgs e)
        {
            if (DgProducts.SelectedItem is not CatalogProductType product)
            {
                return;
            }

            try
            {
                // A failure while opening the editor is logged and shown, and this window stays
                // open.
                new ManageItem(product) { Owner = this }.ShowDialog();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(this, ex.Message);
            }
        }
    }
}

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The offers buyers made on the account's listings (BestOfferService), answered from here, and
    /// the listings that can send offers to buyers.
    /// </summary>
    public partial class BestOffers : UserControl
    {
        public BestOffers()
        {
            InitializeComponent();
        }

        public async void LoadBestOffers()
        {
            await NotificationService.RunShowingErrors(BestOfferService.LoadBestOffersAndItems);
        }

        private void Reload_Click(object sender, RoutedEventArgs e)
        {
            LoadBestOffers();
        }

        /// <summary>
        /// Accepts or declines (the button's Tag) each selected offer on its own item, then reloads
        /// the offers.
        /// </summary>
        private async void Respond_Click(object sender, RoutedEventArgs e)
        {
            var action = Enum.Parse<BestOfferActionCodeType>((string)((FrameworkElement)sender).Tag);
            var offers = dgBestOffers.SelectedItems.OfType<BestOfferType>().ToList();
            if (!offers.Any())
                return;

            await NotificationService.RunShowingErrors(async () =>
            {
                foreach (var offer in offers)
                {
                    var request = new RespondToBestOfferRequest(new RequestContext(
                        SettingsHelper.Settings.AccountSettings.SiteID,
                        UserData.AccountInformation.AccountID));
                    await request.Execute(new RespondToBestOfferType(action, offer.BestOfferID, offer.Item?.ItemID));
                }

                await BestOfferService.LoadBestOffers();
            });
        }
    }
}

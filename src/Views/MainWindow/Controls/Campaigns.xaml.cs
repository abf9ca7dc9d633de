using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using rensatro.Models.Ebay;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The account's ad campaigns (CampaignService); the selected one can be paused, resumed, ended
    /// or deleted, and its ads listed, deleted, given another ad rate or added by listing ID.
    /// </summary>
    public partial class Campaigns : UserControl
    {
        public Campaigns()
        {
            InitializeComponent();
        }

        public async void LoadCampaigns()
        {
            await NotificationService.RunShowingErrors(CampaignService.LoadCampaigns);
        }

        private void Reload_Click(object sender, RoutedEventArgs e)
        {
            LoadCampaigns();
        }

        private RequestContext Context => new(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);

        private async void Pause_Click(object sender, RoutedEventArgs e)
        {
            await Change(id => new PauseCampaignRequest(Context).Execute(id));
        }

        private async void Resume_Click(object sender, RoutedEventArgs e)
        {
            await Change(id => new ResumeCampaignRequest(Context).Execute(id));
        }

        private async void End_Click(object sender, RoutedEventArgs e)
        {
            await Change(id => new EndCampaignRequest(Context).Execute(id));
        }

        private async void Delete_Click(object sender, RoutedEventArgs e)
        {
            await Change(async id =>
            {
                await new DeleteCampaignRequest(Context).Execute(id);
                CampaignService.RemoveCampaign(id);
            });
        }

        /// <summary>
        /// A cost-per-sale campaign with the given name, start date and ad rate.
        /// </summary>
        private async void CreateCampaign_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TbCampaignName.Text) || DpStartDate.SelectedDate is not DateTime start || Bid(TbCampaignBid) is not string bid)
                return;

            await NotificationService.RunShowingErrors(async () =>
            {
                await new CreateCampaignRequest(Context).Execute(new CampaignType
                {
                    CampaignName = TbCampaignName.Text.Trim(),
                    StartDate = start,
                    FundingStrategy = new FundingStrategyType { FundingModel = "COST_PER_SALE", BidPercentage = bid }
                });
                await CampaignService.LoadCampaigns();
            });
        }

        private async void LoadAds_Click(object sender, RoutedEventArgs e)
        {
            await ChangeAds(null);
        }

        private async void DeleteAds_Click(object sender, RoutedEventArgs e)
        {
            var ads = dgAds.SelectedItems.OfType<AdType>().ToList();
            if (ads.Any())
                await ChangeAds(id => new DeleteAdsRequest(Context).Execute(id, ads));
        }

        private async void UpdateAds_Click(object sender, RoutedEventArgs e)
        {
            var ads = dgAds.SelectedItems.OfType<AdType>().ToList();
            if (ads.Any() && Bid(TbAdBid) is string bid)
            {
                ads.ForEach(x => x.BidPercentage = bid);
                await ChangeAds(id => new UpdateAdsRequest(Context).Execute(id, ads));
            }
        }

        /// <summary>
        /// Puts the listings with the given IDs into the campaign, at its own ad rate.
        /// </summary>
        private async void CreateAds_Click(object sender, RoutedEventArgs e)
        {
            var ads = TbListingIds.Text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(x => new AdType { ListingId = x, BidPercentage = (dgCampaigns.SelectedItem as CampaignType)?.FundingStrategy?.BidPercentage })
                .ToList();
            if (ads.Any())
                await ChangeAds(id => new CreateAdsRequest(Context).Execute(id, ads));
        }

        /// <summary>
        /// Sends the change for the ads of the selected campaign, then shows its ads.
        /// </summary>
        private async Task ChangeAds(Func<string, Task> request)
        {
            if (dgCampaigns.SelectedItem is not CampaignType campaign)
                return;

            await NotificationService.RunShowingErrors(async () =>
            {
                if (request != null)
                    await request(campaign.CampaignId);
                dgAds.ItemsSource = (await new GetAdsRequest(Context).Execute(campaign.CampaignId)).Ads;
            });
        }

        /// <summary>
        /// The ad rate typed in, or null unless it is a percentage above 0 and at most 100.
        /// </summary>
        private static string Bid(TextBox box)
        {
            return double.TryParse(box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out double bid) && bid > 0 && bid <= 100
                ? bid.ToString(CultureInfo.InvariantCulture)
                : null;
        }

        /// <summary>
        /// Sends the change for the selected campaign, then reloads the list to show its new status.
        /// </summary>
        private async Task Change(Func<string, Task> request)
        {
            if (dgCampaigns.SelectedItem is not CampaignType campaign)
                return;

            await NotificationService.RunShowingErrors(async () =>
            {
                await request(campaign.CampaignId);
                await CampaignService.LoadCampaigns();
            });
        }
    }
}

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
    /// The account's ad campaigns (CampaignService); the selected one can be paused, resumed or ended.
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

        /// <summary>
        /// Sends the change for the selected campaign, then reloads the list to show its new status.
        /// </summary>
        private async Task Change(System.Func<string, Task> request)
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

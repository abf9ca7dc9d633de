/*
 * Holds the account's campaigns in a shared list that WPF bindings read under CampaignLock. The
 * lock is registered on the UI dispatcher when the class is first used. LoadCampaigns fetches
 * campaigns for the configured site and account and refills the list. RemoveCampaign drops a
 * single campaign by ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using rensatro.Models.Ebay;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Services
{
    public static class CampaignService
    {
        private static readonly object CampaignLock = new();
        public static ObservableCollection<CampaignType> Campaigns { get; set; } = new();

        static CampaignService()
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                BindingOperations.EnableCollectionSynchronization(Campaigns, CampaignLock);
            });
        }
        
        public static async Task<List<CampaignType>> LoadCampaigns()
        {
            try
            {
                var request = new GetCampaignsRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID));
                var response = await request.Execute();

                // Returns null rather than an empty list when the response holds no campaigns, so
                // callers must check for null.
                if(response.Campaigns?.Any() != true)
                    return null;

                lock (CampaignLock)
                {
                    Campaigns.Clear();
                    response.Campaigns.ForEach(x => Campaigns.Add(x));
                }

                // The returned list is the response's own list, holding the same objects just
                // added to Campaigns.
                return response.Campaigns;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Takes a deleted campaign out of the list, which a reload that finds no campaigns leaves as it was.
        /// </summary>
        public static void RemoveCampaign(string campaignId)
        {
            lock (CampaignLock)
            {
                // An unknown ID makes FirstOrDefault return null, and removing null finds nothing,
                // so the call has no effect. With duplicate IDs only the first match is removed.
                Campaigns.Remove(Campaigns.FirstOrDefault(x => x.CampaignId == campaignId));
            }
        }

    }
}

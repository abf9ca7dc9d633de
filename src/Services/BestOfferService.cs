/*
 * Keeps two shared, UI-bound lists of eBay best-offer data: offers received on the account's
 * listings, and listings eligible for offers. Each load sends its eBay request, then clears and
 * refills its list while holding that list's lock. WPF bindings are told to use the same lock, so
 * background refills don't clash with the view. LoadBestOffersAndItems runs the offer load first
 * and the eligible-item load after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Helper;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Services
{
    public static class BestOfferService
    {
        private static readonly object BestOffersLock = new();
        private static readonly object EligibleItemsLock = new();

        public static ObservableCollection<BestOfferType> BestOffers { get; set; } = new();
        public static ObservableCollection<ItemSearchResultType> EligibleItems { get; set; } = new();

        static BestOfferService()
        {
            // Registration is queued on the UI dispatcher rather than run inline, so it runs on
            // the thread that owns the application's bindings.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                BindingOperations.EnableCollectionSynchronization(BestOffers, BestOffersLock);
                BindingOperations.EnableCollectionSynchronization(EligibleItems, EligibleItemsLock);
            });
        }

        public static async Task LoadBestOffersAndItems()
        {
            await LoadBestOffers();
            await LoadEligibleItems();
        }

        public static async Task LoadBestOffers()
        {
            try
            {
                var request = new GetBestOffersRequest(new RequestContext(
                    SettingsHelper.Settings.AccountSettings.SiteID,
                    UserData.AccountInformation.AccountID));
                
                var response = await request.Execute();

                // A missing or empty array empties the list, so it never keeps offers from an
                // earlier load.
                if(response.ItemBestOffersArray?.Any() != true)
                {
                    lock (BestOffersLock)
                    {
                        BestOffers.Clear();
                    }
                    return;
                }

                lock (BestOffersLock)
                {
                    BestOffers.Clear();
                    
                    foreach (var itemBestOfferType in response.ItemBestOffersArray)
                    {
                        // Only entries where the account is the seller are kept; entries in any
                        // other role are skipped.
                        if(itemBestOfferType.Role != TradingRoleCodeType.Seller)
                            continue;

                        if(itemBestOfferType.BestOfferArray?.Any() != true)
                            continue;

                        foreach (var bestOffer in itemBestOfferType.BestOfferArray)
                        {
                            // Each offer gets its parent listing attached, so a bound view can
                            // show listing data beside the offer.
                            bestOffer.Item = itemBestOfferType.Item;
                            BestOffers.Add(bestOffer);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static async Task LoadEligibleItems()
        {
            // The active listings' distinct site names: three items on two sites give two names,
            // and so two eligibility requests sent one after another. With no active listings the
            // method returns early and EligibleItems keeps its previous contents.
            var sites = ItemService.ActiveItems.GroupBy(x => x.SiteID).Select(x => x.Key);
            if(!sites.Any())
                return;

            var itemIds = new List<string>();
            
            foreach (var site in sites)
            {
                // Sites are matched by comparing the site string with each site's name. A site
                // with no matching details, or no loaded details collection, is skipped.
                var siteDetails = ManageData.EbayDetails.SiteDetailsCollection?.FirstOrDefault(x => x.SiteName.ToString() == site);
                if(siteDetails == null)
                    continue;
            
                var request = new FindEligibleItemsRequest(new RequestContext(siteDetails.SiteID, UserData.AccountInformation.AccountID));
                var response = await request.Execute();

                if (response.EligibleItems?.Any() == true)
                    response.EligibleItems.ForEach(x => itemIds.Add(x.ListingId));
            }

            // If no site returns an eligible listing, the list is emptied.
            if (!itemIds.Any())
            {
                lock (EligibleItemsLock)
                {
                    EligibleItems.Clear();
                }
                return;
            }

            // ItemService turns the collected listing IDs into search-view records before the list
            // is replaced under its lock.
            var itemList = ItemService.GetForSearchView(itemIds);

            lock (EligibleItemsLock)
            {
                EligibleItems.Clear();
                itemList.ForEach(x => EligibleItems.Add(x));
            }
        }
    }
}

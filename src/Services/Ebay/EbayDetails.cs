/*
 * Holds the eBay reference data of one market, chosen by the site id in
 * SettingsHelper.Settings.AccountSettings. InitEbayDetails loads that data from ebay.db while the
 * stored row is under a week old, and otherwise fetches it through EbayDetailsRequest and caches
 * it. After that the public collections and the private category list are filled for lookups.
 * Category features are fetched one category at a time and kept in memory per site and category.
 * GetServerEbayAccountData serves the current account's own data, from what it already holds or by
 * a request. After SetDefaultEbayMarket changes the site, InitEbayDetails has to run again before
 * the loaded data matches the new site.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Helper;
using rensatro.Services.Data;
using rensatro.Services.DB;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Services.Utils;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;

namespace rensatro.Services.Ebay
{
    /// <summary>
    /// The eBay data of the current market (the account's site): its sites, countries, shipping
    /// locations, services and packages, payment options, product and item specific rules and its
    /// categories. They are fetched through the back-end and kept in ebay.db for a week. The
    /// account's own eBay data (user, store, dashboard, feedback summary) comes through
    /// GetServerEbayAccountData.
    /// </summary>
    public class EbayDetails
    {
        #region Fields

        /// <summary>
        /// eBay's sites with their site IDs.
        /// </summary>
        public static readonly List<SiteDetails> Sites = new()
        {
            new SiteDetails { SiteName = SiteCodeType.US, SiteID = 0, Address = "ebay.com" },
            new SiteDetails { SiteName = SiteCodeType.Canada, SiteID = 2, Address = "ebay.ca" },
            new SiteDetails { SiteName = SiteCodeType.UK, SiteID = 3, Address = "ebay.co.uk" },
            new SiteDetails { SiteName = SiteCodeType.Australia, SiteID = 15, Address = "ebay.com.au" },
            new SiteDetails { SiteName = SiteCodeType.Austria, SiteID = 16, Address = "ebay.at" },
            new SiteDetails { SiteName = SiteCodeType.Belgium_French, SiteID = 23, Address = "befr.ebay.be" },
            new SiteDetails { SiteName = SiteCodeType.France, SiteID = 71, Address = "ebay.fr" },
            new SiteDetails { SiteName = SiteCodeType.Germany, SiteID = 77, Address = "ebay.de" },
            new SiteDetails { SiteName = SiteCodeType.eBayMotors, SiteID = 100, Address = "ebay.com/motors" },
            new SiteDetails { SiteName = SiteCodeType.Italy, SiteID = 101, Address = "ebay.it" },
            new SiteDetails { SiteName = SiteCodeType.Belgium_Dutch, SiteID = 123, Address = "benl.ebay.be" },
            new SiteDetails { SiteName = SiteCodeType.Netherlands, SiteID = 146, Address = "ebay.nl" },
            new SiteDetails { SiteName = SiteCodeType.Spain, SiteID = 186, Address = "ebay.es" },
            new SiteDetails { SiteName = SiteCodeType.Switzerland, SiteID = 193, Address = "ebay.ch" },
            new SiteDetails { SiteName = SiteCodeType.HongKong, SiteID = 201, Address = "ebay.com.hk" },
            new SiteDetails { SiteName = SiteCodeType.India, SiteID = 203, Address = "ebay.in" },
            new SiteDetails { SiteName = SiteCodeType.Ireland, SiteID = 205, Address = "ebay.ie" },
            new SiteDetails { SiteName = SiteCodeType.Malaysia, SiteID = 207, Address = "ebay.com.my" },
            new SiteDetails { SiteName = SiteCodeType.CanadaFrench, SiteID = 210, Address = "cafr.ebay.ca" },
            new SiteDetails { SiteName = SiteCodeType.Philippines, SiteID = 211, Address = "ebay.ph" },
            new SiteDetails { SiteName = SiteCodeType.Poland, SiteID = 212, Address = "ebay.pl" },
            new SiteDetails { SiteName = SiteCodeType.Singapore, SiteID = 216, Address = "ebay.com.sg" }
        };

        /// <summary>
        /// Category features already fetched, by site and category.
        /// </summary>
        private readonly ConcurrentDictionary<string, CategoryFeatureType> categoryFeatures = new();

        #endregion

        #region Properties

        /// <summary>
        /// Rebuilt on each InitEbayDetails as a new list over the same entries as the static Sites,
        /// so adding or removing items here leaves Sites as it is.
        /// </summary>
        public List<SiteDetails> SiteDetailsCollection { get; set; }

        public List<CountryDetailsType> CountryCollection { get; set; }

        public List<ShippingLocationDetailsType> ShippingLocationCollection { get; set; }

        public List<ExcludeShippingLocationDetailsType> ExcludeShippingLocationCollection { get; set; }

        /// <summary>
        /// Built from the site's shipping services, each mapped into a ShippingServiceHelperType
        /// with four of its fields.
        /// </summary>
        public List<ShippingServiceHelperType> ShippingServiceCollection { get; set; }

        public List<ShippingPackageDetailsType> ShippingPackageCollection { get; set; }

        public List<PaymentOptionDetailsType> PaymentOptionCollection { get; set; }

        /// <summary>
        /// InitEbayDetails reports failure when this or ItemSpecificDetailsType is null after
        /// loading.
        /// </summary>
        public ProductDetailsType ProductDetailsType { get; set; }

        public ItemSpecificDetailsType ItemSpecificDetailsType { get; set; }

        /// <summary>
        /// Private, and read only through GetCategories and GetCategoryById.
        /// </summary>
        private List<CategoryType> Categories { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Makes a site the market whose details are loaded and which new requests use, and
        /// stores it with the account's settings.
        /// </summary>
        public void SetDefaultEbayMarket(int siteId, SiteCodeType site)
        {
            // This only stores the choice. The loaded details and categories stay those of the old
            // site until InitEbayDetails runs again.
            SettingsHelper.Settings.AccountSettings.SiteID = siteId;
            SettingsHelper.Settings.AccountSettings.Site = site;
            SettingsHelper.Settings.Save();
        }

        /// <summary>
        /// Loads the details of the current market: from ebay.db when they are less than a week
        /// old, otherwise from eBay (and stores them). Blocks until done; callers run it on a
        /// worker thread. Returns false when they could not be loaded.
        /// </summary>
        public bool InitEbayDetails()
        {
            try
            {
                // The site is read once, so the cache lookup, the requests and the stored row all
                // use the same id.
                int siteId = SettingsHelper.Settings.AccountSettings.SiteID;
                // Reset on every call, whether or not the rest succeeds.
                SiteDetailsCollection = new List<SiteDetails>(Sites);

                GeteBayDetailsResponse details = null;
                List<CategoryType> categories = null;

                using (SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Ebay))
                {
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        // A row counts only if it was written within the last seven days in UTC.
                        // Example: a row stored eight days ago is skipped and the data is fetched
                        // again.
                        command.CommandText = "SELECT details_data, category_data FROM ebay_details WHERE site_id = @SiteID AND last_update > @Since";
                        command.Parameters.AddWithValue("@SiteID", siteId);
                        command.Parameters.AddWithValue("@Since", DateTime.UtcNow.AddDays(-7));

                        using SqliteDataReader reader = command.ExecuteReader();
                        // With no fresh row, details and categories both stay null, which forces
                        // the fetch below.
                        if (reader.Read())
                        {
                            details = JsonConvert.DeserializeObject<GeteBayDetailsResponse>(reader["details_data"].ToString(), Utilities.JsonSerializerDefaultSettings);
                            categories = JsonConvert.DeserializeObject<List<CategoryType>>(reader["category_data"].ToString(), Utilities.JsonSerializerDefaultSettings);
                        }
                    }

                    // Both parts have to be present. A fresh row whose JSON deserializes to null
                    // is treated like no row at all.
                    if (details == null || categories == null)
                    {
                        var context = new RequestContext(siteId, UserData.AccountInformation.AccountID);
                        // Task.Run plus GetResult blocks this thread until the request ends.
                        // GetResult rethrows the original exception, which the catch below turns
                        // into false.
                        details = Task.Run(() => new EbayDetailsRequest(context).GeteBayDetails()).GetAwaiter().GetResult();
                        // A null response gives null categories, which the next check treats as a
                        // failure.
                        categories = Task.Run(() => new EbayDetailsRequest(context).GetCategories()).GetAwaiter().GetResult()?.CategoryArray;

                        // On failure nothing is written, so any older row stays as it is and the
                        // next call tries again.
                        if (details == null || categories == null)
                        {
                            return false;
                        }

                        using SqliteCommand command = connection.CreateCommand();
                        // There is one row per site. REPLACE overwrites it together with its
                        // timestamp, which starts a new seven-day window.
                        command.CommandText = "INSERT OR REPLACE INTO ebay_details (site_id, details_data, category_data, last_update) VALUES (@SiteID, @Details, @Categories, @LastUpdate)";
                        command.Parameters.AddWithValue("@SiteID", siteId);
                        command.Parameters.AddWithValue("@Details", Utilities.ConvertObjectToJson(details, "eBay details " + siteId));
                        command.Parameters.AddWithValue("@Categories", Utilities.ConvertObjectToJson(categories, "eBay categories " + siteId));
                        command.Parameters.AddWithValue("@LastUpdate", DateTime.UtcNow);
                        command.ExecuteNonQuery();
                    }
                }

                // Missing lists are replaced by empty ones, so callers can enumerate them without
                // a null check.
                CountryCollection = details.CountryDetails ?? new List<CountryDetailsType>();
                ShippingLocationCollection = details.ShippingLocationDetails ?? new List<ShippingLocationDetailsType>();
                ExcludeShippingLocationCollection = details.ExcludeShippingLocationDetails ?? new List<ExcludeShippingLocationDetailsType>();
                ShippingPackageCollection = details.ShippingPackageDetails ?? new List<ShippingPackageDetailsType>();
                ShippingServiceCollection = (details.ShippingServiceDetails ?? new List<ShippingServiceDetailsType>())
                    .Select(x => new ShippingServiceHelperType
                    {
                        ShippingServiceOption = x.ShippingService,
                        Description = x.Description,
                        ValidForSellingFlow = x.ValidForSellingFlow,
                        InternationalService = x.InternationalService
                    }).ToList();
                PaymentOptionCollection = details.PaymentOptionDetails ?? new List<PaymentOptionDetailsType>();
                ProductDetailsType = details.ProductDetails;
                ItemSpecificDetailsType = details.ItemSpecificDetails;
                Categories = categories;

                // The collections are assigned even when this returns false. False only means the
                // product or item specific rules are missing.
                return ProductDetailsType != null && ItemSpecificDetailsType != null;
            }
            catch (Exception exception)
            {
                // Any database, JSON or request error ends here. Properties set before the error
                // keep their new values.
                App.CaptureException(exception);
                return false;
            }
        }

        /// <summary>
        /// The categories of the current market (all levels), or null before InitEbayDetails.
        /// </summary>
        public List<CategoryType> GetCategories()
        {
            return Categories;
        }

        /// <summary>
        /// A linear search over all category levels. It returns null before InitEbayDetails or for
        /// an unknown id.
        /// </summary>
        public CategoryType GetCategoryById(string categoryId)
        {
            return Categories?.FirstOrDefault(x => x.CategoryID == categoryId);
        }

        /// <summary>
        /// The features of a category on the current market, fetched once and then kept. Null
        /// when eBay gives none.
        /// </summary>
        public CategoryFeatureType GetCategoryFeature(string categoryId)
        {
            // The key joins the site and the category, e.g. "77:9355", so the same category on two
            // sites is cached separately.
            int siteId = SettingsHelper.Settings.AccountSettings.SiteID;
            string key = siteId + ":" + categoryId;

            // A cached feature is returned without a request, for the life of this instance.
            if (categoryFeatures.TryGetValue(key, out var feature))
            {
                return feature;
            }

            var context = new RequestContext(siteId, UserData.AccountInformation.AccountID);
            var response = Task.Run(() => new EbayDetailsRequest(context).GetCategoryFeatures(categoryId)).GetAwaiter().GetResult();

            // An entry with the exact category id is preferred; otherwise the first category in
            // the response is used.
            feature = response?.Category?.FirstOrDefault(x => x.CategoryID == categoryId) ?? response?.Category?.FirstOrDefault();
            // Null results are not cached, so the next call for that category asks eBay again.
            if (feature != null)
            {
                categoryFeatures[key] = feature;
            }

            return feature;
        }

        /// <summary>
        /// Gets eBay data of the current account. Unless updateServerData is set, data the
        /// account already holds is returned as it is. The feedback summary is also stored with
        /// the account.
        /// </summary>
        public async Task<object> GetServerEbayAccountData(AccountDataCodeType type, bool updateServerData)
        {
            // This is the account's own object, so the feedback summary set below changes it in
            // place.
            var accountData = UserData.AccountInformation.AccountData;

            // Held data is consulted only when no refresh is asked for and the account has data.
            if (!updateServerData && accountData != null)
            {
                // A user counts as held only with a non-empty UserID. GetSellerDashboard has no
                // held form, so it is always requested.
                object stored = type switch
                {
                    AccountDataCodeType.GetUser => string.IsNullOrEmpty(accountData.User?.UserID) ? null : accountData.User,
                    AccountDataCodeType.GetStore => accountData.Store,
                    AccountDataCodeType.GetStorePreferences => accountData.StorePreferences,
                    AccountDataCodeType.GetFeedbackSummary => accountData.FeedbackSummary,
                    _ => null
                };

                if (stored != null)
                {
                    return stored;
                }
            }

            // Requests go to the site in the current settings, on behalf of the current account.
            var context = new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);

            switch (type)
            {
                case AccountDataCodeType.GetUser:
                    // Each request returns only the part asked for, or null when the response is
                    // null.
                    return (await new GetUserRequest(context).Execute())?.User;
                case AccountDataCodeType.GetStore:
                    return (await new GetStoreRequest(context).Execute())?.Store;
                case AccountDataCodeType.GetStorePreferences:
                    return (await new GetStorePreferencesRequest(context).Execute())?.StorePreferences;
                case AccountDataCodeType.GetSellerDashboard:
                    return (await new GetSellerDashboardRequest(context).Execute())?.SellerDashboard;
                case AccountDataCodeType.GetFeedbackSummary:
                    var summary = (await new GetFeedbackSummaryRequest(context).Execute())?.FeedbackSummary;
                    // The summary is kept and saved only when the account has data to hold it.
                    if (summary != null && accountData != null)
                    {
                        accountData.FeedbackSummary = summary;
                        // Saving with the AccountData selector writes the account_data column.
                        // UpdatePropertyChanged then notifies anything bound to the account.
                        UserData.AccountInformation.Save(AccountInformationSelectorCodeType.AccountData);
                        UserData.AccountInformation.UpdatePropertyChanged();
                    }
                    return summary;
                default:
                    // Any other type gives null without a request.
                    return null;
            }
        }

        #endregion
    }
}

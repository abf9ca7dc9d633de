using System;
using rensatro.Models.Ebay.Trading;

namespace rensatro.Services
{
    /// <summary>
    /// Settings of the current eBay account. They are kept with the account
    /// (ebay_account.account_settings), not in the settings JSON.
    /// </summary>
    [Serializable]
    public class AccountSettings
    {
        #region Constructors

        public AccountSettings()
        {
            AccountFirstStart = true;
            SiteID = 77;
            Site = SiteCodeType.Germany;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True until the account's first synchronization has run.
        /// </summary>
        public bool AccountFirstStart { get; set; }

        /// <summary>
        /// The eBay site ID of the account's marketplace (77 is Germany).
        /// </summary>
        public int SiteID { get; set; }

        public SiteCodeType Site { get; set; }

        /// <summary>
        /// Whether the account uses eBay's business policies.
        /// </summary>
        public bool BusinessPolicies { get; set; }

        public bool DiscountPricingEnabled { get; set; }

        public bool StoreOwner { get; set; }

        public bool AllowEbayPlus { get; set; }

        #endregion

        #region Methods

        public bool BusinessPoliciesEnabled()
        {
            return BusinessPolicies;
        }

        /// <summary>
        /// Returns the marketplace ID (eBay's MarketplaceIdEnum) of the account's site.
        /// </summary>
        public string GetMarketBySite()
        {
            return Site switch
            {
                SiteCodeType.US => "EBAY_US",
                SiteCodeType.Canada => "EBAY_CA",
                SiteCodeType.CanadaFrench => "EBAY_CA",
                SiteCodeType.UK => "EBAY_GB",
                SiteCodeType.Australia => "EBAY_AU",
                SiteCodeType.Austria => "EBAY_AT",
                SiteCodeType.Belgium_French => "EBAY_BE",
                SiteCodeType.Belgium_Dutch => "EBAY_BE",
                SiteCodeType.France => "EBAY_FR",
                SiteCodeType.Germany => "EBAY_DE",
                SiteCodeType.Italy => "EBAY_IT",
                SiteCodeType.Netherlands => "EBAY_NL",
                SiteCodeType.Spain => "EBAY_ES",
                SiteCodeType.Switzerland => "EBAY_CH",
                SiteCodeType.Taiwan => "EBAY_TW",
                SiteCodeType.eBayMotors => "EBAY_MOTORS_US",
                SiteCodeType.HongKong => "EBAY_HK",
                SiteCodeType.Singapore => "EBAY_SG",
                SiteCodeType.India => "EBAY_IN",
                SiteCodeType.China => "EBAY_CN",
                SiteCodeType.Ireland => "EBAY_IE",
                SiteCodeType.Malaysia => "EBAY_MY",
                SiteCodeType.Philippines => "EBAY_PH",
                SiteCodeType.Poland => "EBAY_PL",
                SiteCodeType.Sweden => "EBAY_SE",
                SiteCodeType.Russia => "EBAY_RU",
                _ => "EBAY_DE"
            };
        }

        #endregion
    }
}

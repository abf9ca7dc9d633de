/*
 * Serializable listing record that gathers many of the other types here: prices as AmountType,
 * primary and secondary CategoryType, shipping, return policy, variations, pictures, seller
 * profiles, VAT and regulatory data. Nearly every member is a plain auto-property with no checks,
 * and list properties start null since no constructor fills them. ScheduleTime and PrivateListing
 * are the exceptions: each setter also sets a companion Specified flag to true, so code reading
 * the item can tell an assigned value from the type's default.
 */
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]

    public class ItemType
    {
        public string ApplicationData { get; set; }
        public bool AutoPay { get; set; }
        public AmountType BuyItNowPrice { get; set; }
        public CountryCodeType Country { get; set; }
        public CurrencyCodeType Currency { get; set; }
        public string Description { get; set; }
        public string ItemID { get; set; }
        public ListingDetailsType ListingDetails { get; set; }
        public string ListingDuration { get; set; }
        public ListingTypeCodeType ListingType { get; set; }
        public string Location { get; set; }
        public int LotSize { get; set; }
        public List<BuyerPaymentMethodCodeType> PaymentMethods { get; set; }
        public string PayPalEmailAddress { get; set; }
        public CategoryType PrimaryCategory { get; set; }
        public ProductListingDetailsType ProductListingDetails { get; set; }
        public int Quantity { get; set; }
        public AmountType ReservePrice { get; set; }
        /// <summary>
        /// Private backing store; assigning it directly would bypass the ScheduleTimeSpecified
        /// update in the public setter.
        /// </summary>
        private DateTime _ScheduleTime { get; set; }
        public DateTime ScheduleTime
        {
            get => _ScheduleTime;
            // Any assignment sets the flag, even default(DateTime); nothing in this class ever
            // sets it back to false.
            set
            {
                _ScheduleTime = value;
                ScheduleTimeSpecified = true;
            }
        }
        /// <summary>
        /// False on a new instance; becomes true through the ScheduleTime setter, and only a direct
        /// assignment here can clear it.
        /// </summary>
        public bool ScheduleTimeSpecified { get; set; }
        public CategoryType SecondaryCategory { get; set; }
        public UserType Seller { get; set; }
        public SellingStatusType SellingStatus { get; set; }
        public ShippingDetailsType ShippingDetails { get; set; }
        public List<string> ShipToLocations { get; set; }
        public SiteCodeType Site { get; set; }
        public AmountType StartPrice { get; set; }
        public StorefrontType Storefront { get; set; }
        public string SubTitle { get; set; }
        public string UUID { get; set; }
        public string Title { get; set; }
        public VATDetailsType VATDetails { get; set; }
        public int WatchCount { get; set; }
        public BestOfferDetailsType BestOfferDetails { get; set; }
        public bool Relisted { get; set; }
        public int QuantityAvailable { get; set; }
        public string SKU { get; set; }
        public string PostalCode { get; set; }
        public PictureDetailsType PictureDetails { get; set; }
        public int DispatchTimeMax { get; set; }
        public List<NameValueListType> ItemSpecifics { get; set; }
        public List<string> CrossBorderTrade { get; set; }
        public BuyerRequirementDetailsType BuyerRequirementDetails { get; set; }
        public ReturnPolicyType ReturnPolicy { get; set; }
        public VariationsType Variations { get; set; }
        public ItemCompatibilityListType ItemCompatibilityList { get; set; }
        public int ItemCompatibilityCount { get; set; }
        public int ConditionID { get; set; }
        public string ConditionDescription { get; set; }
        public ConditionDescriptorsType ConditionDescriptors { get; set; }
        public string ConditionDisplayName { get; set; }
        public DiscountPriceInfoType DiscountPriceInfo { get; set; }
        public SellerProfilesType SellerProfiles { get; set; }
        public bool IsIntermediatedShippingEligible { get; set; }
        public bool eBayPlus { get; set; }
        private bool _PrivateListing { get; set; }
        public bool PrivateListing
        {
            get => _PrivateListing;
            set
            {
                _PrivateListing = value;
                // Assigning false also marks the value as specified, so an explicit false is
                // distinguishable from one never set.
                PrivateListingSpecified = true;
            }
        }
        /// <summary>
        /// Tracks PrivateListing the way ScheduleTimeSpecified tracks ScheduleTime.
        /// </summary>
        public bool PrivateListingSpecified { get; set; }
        public ShipPackageDetailsType ShippingPackageDetails { get; set; }
        public VideoDetailsType VideoDetails { get; set; }
        public RegulatoryType Regulatory { get; set; }
        
        public ExtendedProducerResponsibilityType ExtendedProducerResponsibility { get; set; }
    }
}

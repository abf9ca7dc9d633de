/*
 * Holds a user's account data: feedback figures, site, registration date, a shipping address, and
 * separate buyer and seller sub-records. AddressType is used both at UserType.ShippingAddress and
 * at BuyerType.ShippingAddress, so the same shape appears at two paths that may hold different
 * values.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class UserType
    {
        public string Email { get; set; }

        public int FeedbackScore { get; set; }

        public float PositiveFeedbackPercent { get; set; }

        public FeedbackRatingStarCodeType FeedbackRatingStar { get; set; }

        public SiteCodeType Site { get; set; }

        public string UserID { get; set; }

        public BuyerType BuyerInfo { get; set; }

        public SellerType SellerInfo { get; set; }

        /// <summary>
        /// A DateTime, not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime RegistrationDate { get; set; }

        public AddressType ShippingAddress { get; set; }
    }

    [Serializable]
    public class AddressType
    {
        public string Name { get; set; }

        public string Street { get; set; }

        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string CityName { get; set; }

        public string StateOrProvince { get; set; }

        public string CountryName { get; set; }

        public string Country { get; set; }

        public string Phone { get; set; }

        public string PostalCode { get; set; }
    }

    [Serializable]
    public class BuyerType
    {
        public AddressType ShippingAddress { get; set; }
    }

    [Serializable]
    public class SellerType
    {
        public bool StoreOwner { get; set; }

        public bool DomesticRateTable { get; set; }

        public bool InternationalRateTable { get; set; }

        public SellerBusinessCodeType SellerBusinessType { get; set; }

        public SellerLevelCodeType SellerLevel { get; set; }
    }
}

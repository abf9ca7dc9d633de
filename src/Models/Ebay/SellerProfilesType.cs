/*
 * Serializable references to a seller's shipping, return and payment profiles, each held in its
 * own class as a long ID plus a name.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class SellerProfilesType
    {
        public SellerShippingProfileType SellerShippingProfile { get; set; }
        public SellerReturnProfileType SellerReturnProfile { get; set; }
        public SellerPaymentProfileType SellerPaymentProfile { get; set; }
    }

    [Serializable]
    public class SellerShippingProfileType
    {
        /// <summary>
        /// A long ID that holds 0 on a new instance; the type has no flag separating that from an
        /// assigned 0.
        /// </summary>
        public long ShippingProfileID { get; set; }
        public string ShippingProfileName { get; set; }
    }

    [Serializable]
    public class SellerReturnProfileType
    {
        public long ReturnProfileID { get; set; }
        public string ReturnProfileName { get; set; }
    }

    [Serializable]
    public class SellerPaymentProfileType
    {
        public long PaymentProfileID { get; set; }
        public string PaymentProfileName { get; set; }
    }
}

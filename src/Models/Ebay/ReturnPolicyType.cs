using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// The return policy of a listing, domestic and international, as option texts such as
    /// "ReturnsAccepted" or "Days_30". Not the same type as Account.ReturnPolicyType.
    /// </summary>
    [Serializable]
    public class ReturnPolicyType
    {
        public string Description { get; set; }
        public string RefundOption { get; set; }
        public string ReturnsAcceptedOption { get; set; }
        public string ReturnsWithinOption { get; set; }
        public string ShippingCostPaidByOption { get; set; }
        public string InternationalRefundOption { get; set; }
        public string InternationalReturnsAcceptedOption { get; set; }
        public string InternationalReturnsWithinOption { get; set; }
        public string InternationalShippingCostPaidByOption { get; set; }
    }
}

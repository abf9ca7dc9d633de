/*
 * Serializable lists of return-policy choices, each entry pairing an option string with a
 * description: shipping payer, acceptance, time window and refund.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ReturnPolicyDetailsType
    {
        public List<ShippingCostPaidByDetailsType> ShippingCostPaidBy { get; set; }
        public List<ReturnsAcceptedDetailsType> ReturnsAccepted { get; set; }
        public List<ReturnsWithinDetailsType> ReturnsWithin { get; set; }
        public List<RefundDetailsType> Refund { get; set; }
    }
}

/*
 * Serializable best-offer state: an enabled flag, an offer count and one offer amount.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class BestOfferDetailsType
    {
        public int BestOfferCount { get; set; }
        public bool BestOfferEnabled { get; set; }
        public AmountType BestOffer { get; set; }
    }
}

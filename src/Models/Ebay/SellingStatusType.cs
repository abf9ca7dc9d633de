/*
 * Serializable sale state: bid count, current price, quantity sold, a listing status enum and
 * promotional-sale details with an original price.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class SellingStatusType
    {
        public int BidCount { get; set; }
        public AmountType CurrentPrice { get; set; }

        public int QuantitySold { get; set; }
        public ListingStatusCodeType ListingStatus { get; set; }

        public PromotionalSaleDetailsType PromotionalSaleDetails { get; set; }
    }
}

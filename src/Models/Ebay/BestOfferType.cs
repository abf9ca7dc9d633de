/*
 * Describes one best offer on a listing: the buyer, offered price and quantity, status, messages
 * from each side, expiry time and the listed item.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    public class BestOfferType
    {
        public string BestOfferID { get; set; }
        /// <summary>
        /// ExpirationTime has no Specified flag, so an unassigned value stays default(DateTime).
        /// </summary>
        public DateTime ExpirationTime { get; set; }
        public UserType Buyer { get; set; }
        public AmountType Price { get; set; }
        public BestOfferStatusCodeType Status { get; set; }
        public int Quantity { get; set; }
        public string BuyerMessage { get; set; }
        public string SellerMessage { get; set; }
        public BestOfferTypeCodeType BestOfferCodeType { get; set; }
        public string CallStatus { get; set; }
        public bool NewBestOffer { get; set; }
        public bool ImmediatePayEligible { get; set; }
        public ItemType Item { get; set; }
    }
}

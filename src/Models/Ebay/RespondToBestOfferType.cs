/*
 * Builds a reply to one or more best offers on an item, with an action, a seller message and an
 * optional counter-offer price and quantity.
 */
using rensatro.Models.Ebay.Trading;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class RespondToBestOfferType
    {
        public string ItemID { get; set; }
        public List<string> BestOfferID { get; set; }
        public BestOfferActionCodeType Action { get; set; }
        public string SellerResponse { get; set; }
        public AmountType CounterOfferPrice { get; set; }
        public int CounterOfferQuantity { get; set; }

        public RespondToBestOfferType()
        {
        }

        /// <summary>
        /// Wraps the single offer ID in a new one-entry list; SellerResponse and the counter-offer
        /// fields stay unset.
        /// </summary>
        public RespondToBestOfferType(BestOfferActionCodeType action, string bestOfferId, string itemId)
        {
            Action = action;
            ItemID = itemId;
            BestOfferID = new List<string>() { bestOfferId };
        }
    }
}

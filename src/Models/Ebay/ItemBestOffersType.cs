/*
 * Groups the best offers made on one item, together with that item and a trading role.
 */
using rensatro.Models.Ebay.Trading;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class ItemBestOffersType
    {
        public TradingRoleCodeType Role { get; set; }
        public List<BestOfferType> BestOfferArray { get; set; }
        public ItemType Item { get; set; }
    }
}

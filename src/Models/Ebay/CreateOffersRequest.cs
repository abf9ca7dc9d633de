/*
 * Shapes a request that sends offers: shared settings and a duration, plus a list of OfferedItem
 * entries. Each entry names a listing, a quantity, a discount percentage string and a Price.
 */
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class CreateOffersRequest
    {
        public bool AllowCounterOffer { get; set; }
        public string Message { get; set; }
        public TimeDuration OfferDuration { get; set; }
        public List<OfferedItem> OfferedItems { get; set; }
    }

    public class TimeDuration
    {
        public string Unit { get; set; }
        public int Value { get; set; }
    }

    public class OfferedItem
    {
        public string DiscountPercentage { get; set; }
        public string ListingId { get; set; }
        public Amount Price { get; set; }
        /// <summary>
        /// Defaults to 0 when not set.
        /// </summary>
        public int Quantity { get; set; }
    }
}

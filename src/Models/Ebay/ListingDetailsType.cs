using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// Listing times and the best-offer price limits of a listing.
    /// </summary>
    [Serializable]
    public class ListingDetailsType
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public AmountType MinimumBestOfferPrice { get; set; }
        public AmountType BestOfferAutoAcceptPrice { get; set; }
    }
}

using System.Collections.Generic;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// One listing duration of the price tab: eBay's code (e.g. "Days_7", "GTC") and its text.
    /// </summary>
    public class ListingDurationType
    {
        public string CodeType { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Auctions run 1, 3, 5, 7 or 10 days.
        /// </summary>
        public static List<ListingDurationType> AuctionDurations()
        {
            var durations = new List<ListingDurationType>();

            foreach (var days in new[] { 1, 3, 5, 7, 10 })
            {
                durations.Add(new ListingDurationType { CodeType = $"Days_{days}", Description = days.ToString() });
            }

            return durations;
        }

        /// <summary>
        /// Fixed-price listings run until cancelled.
        /// </summary>
        public static List<ListingDurationType> FixedPriceDurations()
        {
            return new List<ListingDurationType>
            {
                new ListingDurationType { CodeType = "GTC", Description = "GTC" }
            };
        }
    }
}

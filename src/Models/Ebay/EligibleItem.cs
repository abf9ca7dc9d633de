/*
 * Wraps one listing ID for an item reported as eligible.
 */
namespace rensatro.Models.Ebay
{
    public class EligibleItem
    {
        public string ListingId { get; set; }
    }
}

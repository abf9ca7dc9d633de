/*
 * Holds one ad's identifiers, bid percentage as text, and a numeric status code.
 */
namespace rensatro.Models.Ebay
{
    public class AdType
    {
        public string AdId { get; set; }
        public string AdGroupId { get; set; }
        public string BidPercentage { get; set; }
        public string ListingId { get; set; }
        public int StatusCode { get; set; }
    }
}

/*
 * Groups per-period feedback counts by kind (bid retractions, negative, neutral, positive and
 * total) and adds the seller's average rating summaries; each list stays null until it is
 * assigned.
 */
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [System.SerializableAttribute()]
    public class FeedbackSummaryType
    {
        public List<FeedbackPeriodType> BidRetractionFeedbackPeriodArray { get; set; }
        public List<FeedbackPeriodType> NegativeFeedbackPeriodArray { get; set; }
        public List<FeedbackPeriodType> NeutralFeedbackPeriodArray { get; set; }
        public List<FeedbackPeriodType> PositiveFeedbackPeriodArray { get; set; }
        public List<FeedbackPeriodType> TotalFeedbackPeriodArray { get; set; }
        public List<AverageRatingSummaryType> SellerRatingSummaryArray { get; set; }
    }
}

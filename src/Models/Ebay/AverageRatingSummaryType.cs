/*
 * Serializable rating summary: a list of per-detail average ratings with their counts, tagged with
 * the feedback period they cover.
 */
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class AverageRatingSummaryType
    {
        public List<AverageRatingDetailsType> AverageRatingDetails { get; set; }

        /// <summary>
        /// Declared as a public field, not a property like its neighbours.
        /// </summary>
        public FeedbackSummaryPeriodCodeType FeedbackSummaryPeriod;
    }

    [Serializable]
    public class AverageRatingDetailsType
    {
        public FeedbackRatingDetailCodeType RatingDetail { get; set; }

        public double Rating { get; set; }

        public int RatingCount { get; set; }
    }
}

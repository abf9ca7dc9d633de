/*
 * Describes a campaign with its dates and marketplace. It nests a FundingStrategyType whose
 * funding model and bid percentage are plain strings.
 */
using System;

namespace rensatro.Models.Ebay
{
    public class CampaignType
    {
        public string CampaignId { get; set; }
        public string CampaignName { get; set; }
        public string CampaignStatus { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Nullable, so a campaign can have no end date.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public string MarketplaceID { get; set; }
        public FundingStrategyType FundingStrategy { get; set; }
    }

    public class FundingStrategyType
    {
        public string FundingModel { get; set; }
        public string BidPercentage { get; set; }
        public string ADRateStrategy { get; set; }
    }
}

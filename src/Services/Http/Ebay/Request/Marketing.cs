/*
 * Three Marketing API requests: placing one ad in a campaign, placing several ads at once, and
 * creating a campaign. Each one sets the operation, puts its inputs on Context.Content and wraps
 * whatever RequestApi returns. The response therefore holds the returned object rather than the
 * caller's input.
 */
using rensatro.Models.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class CreateAdRequest : EbayApiRequest
    {
        public CreateAdResponse ApiResponse { get; set; }

        public CreateAdRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<CreateAdResponse> Execute(string campaignId, AdType ad)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "CreateAd");
            Context.Content = new { campaignId, ad };
            // The parameter is reassigned to the returned ad, while the caller's own reference
            // still points at the object it passed in. Ad is null in the response if nothing comes
            // back.
            ad = await RequestApi<AdType>();
            ApiResponse = new CreateAdResponse { Ad = ad };

            return ApiResponse;
        }
    }

    public class CreateAdResponse : EbayApiResponse
    {
        public AdType Ad { get; set; }
    }

    public class CreateAdsRequest : EbayApiRequest
    {
        public CreateAdsResponse ApiResponse { get; set; }

        public CreateAdsRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<CreateAdsResponse> Execute(string campaignId, List<AdType> ads)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "CreateAds");
            // The campaign id and the whole list share one content object, with members named
            // campaignId and ads after the variables.
            Context.Content = new { campaignId, ads };
            ads = await RequestApi<List<AdType>>();
            ApiResponse = new CreateAdsResponse { Ads = ads };

            return ApiResponse;
        }
    }

    public class CreateAdsResponse : EbayApiResponse
    {
        public List<AdType> Ads { get; set; }
    }

    public class CreateCampaignRequest : EbayApiRequest
    {
        public CreateCampaignResponse ApiResponse { get; set; }

        public CreateCampaignRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<CreateCampaignResponse> Execute(CampaignType campaign)
        {
            // The marketplace is written onto the caller's campaign object before sending, so that
            // object is changed even though the method returns the returned copy.
            campaign.MarketplaceID = SettingsHelper.Settings.AccountSettings.GetMarketBySite();
            Context.SetApi(EbayAPICodeType.Marketing, "CreateCampaign");
            Context.Content = campaign;
            campaign = await RequestApi<CampaignType>();
            ApiResponse = new CreateCampaignResponse { Campaign = campaign };
            
            return ApiResponse;
        }
    }

    public class CreateCampaignResponse : EbayApiResponse
    {
        public CampaignType Campaign { get; set; }
    }
}

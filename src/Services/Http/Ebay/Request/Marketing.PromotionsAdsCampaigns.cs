/*
 * Wraps each eBay Marketing operation (item promotions, price markdowns, ad campaigns and ads) as
 * a request class paired with a response class derived from EbayApiResponse. Each Execute runs the
 * same steps in the same order. It names the Marketing operation on the RequestContext with
 * SetApi, sets Context.Content to its payload when it has one, and awaits RequestApi. It then
 * wraps what comes back in a new response object, stores that in ApiResponse and returns it. The
 * create and update calls for promotions first replace MarketplaceID with the market taken from
 * the account settings. The delete, end, pause and resume calls use the untyped RequestApi and
 * return a response with no data set.
 */
using rensatro.Models.Ebay;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class CreateItemPriceMarkdownPromotionRequest : EbayApiRequest
    {
        public CreateItemPriceMarkdownPromotionRequest(RequestContext context)
        {
            // Execute depends on this context, because it calls SetApi and assigns Content on it
            // before every request.
            Context = context;
        }

        #region Public Properties

        /// <summary>
        /// Holds the result of the last Execute; it stays null until an Execute call completes, and
        /// it keeps its old value if the awaited call throws.
        /// </summary>
        public CreateItemPriceMarkdownPromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the item promo to eBay
        /// </summary>
        public async Task<CreateItemPriceMarkdownPromotionResponse> Execute(ItemPriceMarkdownType promo)
        {
            // The market from the account settings replaces whatever MarketplaceID the caller set,
            // before the promo is handed over as Content.
            promo.MarketplaceID = SettingsHelper.Settings.AccountSettings.GetMarketBySite();
            // The operation name and Content are both placed on the context before RequestApi is
            // awaited, so the call uses this promo and this operation.
            Context.SetApi(EbayAPICodeType.Marketing, "CreateItemPriceMarkdownPromotion");
            Context.Content = promo;
            // The reply is read as an ItemPriceMarkdownType, so the response carries the promotion
            // as returned, not the object that was sent.
            var response = await RequestApi<ItemPriceMarkdownType>();
            ApiResponse = new CreateItemPriceMarkdownPromotionResponse
            {
                Promotion = response
            };
            return ApiResponse;
        }

        #endregion
    }

    /// <summary>
    /// Promotion holds only what RequestApi returned, which is why it is nullable.
    /// </summary>
    public class CreateItemPriceMarkdownPromotionResponse : EbayApiResponse
    {
        public ItemPriceMarkdownType? Promotion { get; set; }
    }

    /// <summary>
    /// Follows the same flow as the markdown request, but sends and receives ItemPromotionType.
    /// </summary>
    public class CreateItemPromotionRequest : EbayApiRequest
    {
        public CreateItemPromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public CreateItemPromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the item promotions request to eBay
        /// </summary>
        public async Task<CreateItemPromotionResponse> Execute(ItemPromotionType promo)
        {
            // As with markdowns, the settings market overwrites MarketplaceID before the promo
            // becomes Content.
            promo.MarketplaceID = SettingsHelper.Settings.AccountSettings.GetMarketBySite();

            Context.SetApi(EbayAPICodeType.Marketing, "CreateItemPromotion");
            Context.Content = promo;
            // The typed reply, not the promo passed in, becomes Promotion in the response.
            var response = await RequestApi<ItemPromotionType>();
            ApiResponse = new CreateItemPromotionResponse
            {
                Promotion = response
            };
            return ApiResponse;
        }

        #endregion
    }

    public class CreateItemPromotionResponse : EbayApiResponse
    {
        public ItemPromotionType? Promotion { get; set; }
    }

    /// <summary>
    /// Removes one ad from a campaign; both ids are required in the body.
    /// </summary>
    public class DeleteAdRequest : EbayApiRequest
    {
        public DeleteAdRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public DeleteAdResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the request to delete ad to Ads the eBay
        /// </summary>
        public async Task<DeleteAdResponse> Execute(string campaignId, string adId)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "DeleteAd");
            // The anonymous object takes its property names from the arguments. For example,
            // campaignId "c1" and adId "a1" give Content { campaignId = "c1", adId = "a1" }.
            Context.Content = new { campaignId, adId };
            // Untyped call: any reply body is not read, so DeleteAdResponse carries nothing beyond
            // its base type.
            await RequestApi();
            ApiResponse = new DeleteAdResponse { };
            return ApiResponse;
        }
        #endregion
    }

    /// <summary>
    /// Adds no members to EbayApiResponse; a returned instance only shows that the awaited call
    /// finished without throwing.
    /// </summary>
    public class DeleteAdResponse : EbayApiResponse
    {
    }

    /// <summary>
    /// Bulk form of DeleteAd, which takes a list of ads for one campaign and reads a list back.
    /// </summary>
    public class DeleteAdsRequest : EbayApiRequest
    {
        public DeleteAdsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public DeleteAdsResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the request to delete ads to Ads the eBay
        /// </summary>
        public async Task<DeleteAdsResponse> Execute(string campaignId, List<AdType> ads)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "DeleteAds");
            // Content is built from the caller's list before the parameter is reused below, so the
            // body keeps the ads as passed in.
            Context.Content = new { campaignId, ads };
            // Reassigning the parameter to the reply list changes neither the caller's variable
            // nor the Content object already built.
            ads = await RequestApi<List<AdType>>();
            ApiResponse = new DeleteAdsResponse { Ads = ads };
            return ApiResponse;
        }
        #endregion
    }

    public class DeleteAdsResponse : EbayApiResponse
    {
        public List<AdType>? Ads { get; set; }
    }

    /// <summary>
    /// Deletes a whole campaign by id, with no reply data kept.
    /// </summary>
    public class DeleteCampaignRequest : EbayApiRequest
    {
        public DeleteCampaignRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public DeleteCampaignResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the request to delete campaign to Campaign Mgmt the eBay
        /// </summary>
        public async Task<DeleteCampaignResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "DeleteCampaign");
            // The id argument goes out under the name campaignId; for example, id "123" becomes {
            // campaignId = "123" }. EndCampaign, PauseCampaign and ResumeCampaign use the same
            // shape.
            Context.Content = new { campaignId = id };
            await RequestApi();
            ApiResponse = new DeleteCampaignResponse { };
            return ApiResponse;
        }
        #endregion
    }

    public class DeleteCampaignResponse : EbayApiResponse
    {
    }

    /// <summary>
    /// Removes a price markdown promotion by id; the reply is not read.
    /// </summary>
    public class DeleteItemPriceMarkdownPromotionRequest : EbayApiRequest
    {
        public DeleteItemPriceMarkdownPromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public DeleteItemPriceMarkdownPromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the price promo delete request to eBay
        /// </summary>
        public async Task<DeleteItemPriceMarkdownPromotionResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "DeleteItemPriceMarkdownPromotion");
            // Unlike the campaign calls, promotion ids are sent under the property name id, for
            // example { id = "p1" }.
            Context.Content = new { id };
            await RequestApi();
            ApiResponse = new DeleteItemPriceMarkdownPromotionResponse { };
            return ApiResponse;
        }
        #endregion
    }

    public class DeleteItemPriceMarkdownPromotionResponse : EbayApiResponse
    {
    }

    public class DeleteItemPromotionRequest : EbayApiRequest
    {
        public DeleteItemPromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public DeleteItemPromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the request to delete promotion ID request to Item Promotions the eBay
        /// </summary>
        public async Task<DeleteItemPromotionResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "DeleteItemPromotion");
            // Uses the same { id } body as the markdown delete; only the operation name set above
            // differs.
            Context.Content = new { id };
            await RequestApi();
            ApiResponse = new DeleteItemPromotionResponse { };
            return ApiResponse;
        }
        #endregion
    }

    public class DeleteItemPromotionResponse : EbayApiResponse
    {
    }
    
    public class EndCampaignRequest : EbayApiRequest
    {
        public EndCampaignRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public EndCampaignResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the campaign end request to eBay
        /// </summary>
        public async Task<EndCampaignResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "EndCampaign");
            // Sends the same { campaignId } body as the delete, pause and resume campaign calls,
            // so the operation name alone tells them apart.
            Context.Content = new { campaignId = id };
            await RequestApi();
            ApiResponse = new EndCampaignResponse { };
            return ApiResponse;
        }
        #endregion
    }

    public class EndCampaignResponse : EbayApiResponse
    {
    }

    /// <summary>
    /// Lists the ads in one campaign.
    /// </summary>
    public class GetAdsRequest : EbayApiRequest
    {
        public GetAdsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public GetAdsResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the request to retrieve ads id to eBay
        /// </summary>
        public async Task<GetAdsResponse> Execute(string campaignId)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "GetAds");
            // Only the campaign id is sent; the ads come back as a List<AdType>, which is placed
            // in the response unchanged.
            Context.Content = new { campaignId };
            var response = await RequestApi<List<AdType>>();
            ApiResponse = new GetAdsResponse
            {
                Ads = response
            };
            return ApiResponse;
        }

        #endregion
    }

    public class GetAdsResponse : EbayApiResponse
    {
        public List<AdType>? Ads { get; set; }
    }

    public class GetCampaignsRequest : EbayApiRequest
    {
        public GetCampaignsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        /// <summary>
        /// The null-forgiving initializer lets this non-nullable property compile without a
        /// warning, but it is still null until Execute assigns it.
        /// </summary>
        public GetCampaignsResponse ApiResponse { get; set; } = null!;

        /// <summary>
        /// Sends the request to retrieve campaign summary details to eBay
        /// </summary>
        public async Task<GetCampaignsResponse> Execute()
        {
            // Takes no arguments and assigns no Content; only the operation name is set before the
            // call.
            Context.SetApi(EbayAPICodeType.Marketing, "GetCampaigns");
            var response = await RequestApi<List<CampaignType>>();
            ApiResponse = new GetCampaignsResponse
            {
                Campaigns = response
            };
            return ApiResponse;
        }

        #endregion
    }

    public class GetCampaignsResponse : EbayApiResponse
    {
        public List<CampaignType>? Campaigns { get; set; }
    }

    public class GetItemPriceMarkdownPromotionRequest : EbayApiRequest
    {
        public GetItemPriceMarkdownPromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        /// <summary>
        /// Stays null until Execute completes, like most ApiResponse properties in this file.
        /// </summary>
        public GetItemPriceMarkdownPromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the item promo request to eBay
        /// </summary>
        public async Task<GetItemPriceMarkdownPromotionResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "GetItemPriceMarkdownPromotion");
            // The single promotion id is sent as { id }, and the reply is read as a full
            // ItemPriceMarkdownType.
            Context.Content = new { id };
            var response = await RequestApi<ItemPriceMarkdownType>();
            ApiResponse = new GetItemPriceMarkdownPromotionResponse
            {
                Promotion = response
            };
            return ApiResponse;
        }
        #endregion
    }

    public class GetItemPriceMarkdownPromotionResponse : EbayApiResponse
    {
        public ItemPriceMarkdownType? Promotion { get; set; }
    }

    public class GetItemPromotionRequest : EbayApiRequest
    {
        public GetItemPromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public GetItemPromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the promotion ID request to Item Promotions the eBay
        /// </summary>
        public async Task<GetItemPromotionResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "GetItemPromotion");
            Context.Content = new { id };
            // Reads the reply as an ItemPromotionType, the same type CreateItemPromotionRequest
            // sends.
            var response = await RequestApi<ItemPromotionType>();
            ApiResponse = new GetItemPromotionResponse
            {
                Promotion = response
            };
            return ApiResponse;
        }
        #endregion
    }

    public class GetItemPromotionResponse : EbayApiResponse
    {
        public ItemPromotionType? Promotion { get; set; }
    }

    public class GetPromotionsRequest : EbayApiRequest
    {
        public GetPromotionsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public GetPromotionsResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the request to retrieve promotion summary details to eBay
        /// </summary>
        public async Task<GetPromotionsResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Marketing, "GetPromotions");
            // The summaries are read as PromotionDetailsType, a different shape from the
            // ItemPromotionType used by the single-promotion calls; no Content is set.
            var response = await RequestApi<List<PromotionDetailsType>>();
            ApiResponse = new GetPromotionsResponse
            {
                Promotions = response
            };

            return ApiResponse;
        }
        #endregion
    }

    public class GetPromotionsResponse : EbayApiResponse
    {
        public List<PromotionDetailsType>? Promotions { get; set; }
    }

    public class PauseCampaignRequest : EbayApiRequest
    {
        public PauseCampaignRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public PauseCampaignResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the campaign pause request to eBay
        /// </summary>
        public async Task<PauseCampaignResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "PauseCampaign");
            // Sent as { campaignId = id }, matching ResumeCampaignRequest, so pausing and resuming
            // differ only in the operation name.
            Context.Content = new { campaignId = id };
            await RequestApi();
            ApiResponse = new PauseCampaignResponse { };
            return ApiResponse;
        }
        #endregion
    }

    public class PauseCampaignResponse : EbayApiResponse
    {
    }

    public class PausePromotionRequest : EbayApiRequest
    {
        public PausePromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public PausePromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the promotion pause request to eBay
        /// </summary>
        public async Task<PausePromotionResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "PausePromotion");
            Context.Content = new { id };
            await RequestApi();
            // The response is created with no properties set, so its Promotion stays null after
            // Execute.
            ApiResponse = new PausePromotionResponse
            {

            };
            return ApiResponse;
        }
        #endregion
    }

    public class PausePromotionResponse : EbayApiResponse
    {
        public ItemPromotionType? Promotion { get; set; }
    }

    public class ResumeCampaignRequest : EbayApiRequest
    {
        public ResumeCampaignRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public ResumeCampaignResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the campaign resume request to eBay
        /// </summary>
        public async Task<ResumeCampaignResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "ResumeCampaign");
            // Uses the { campaignId } body shared with the pause, end and delete campaign calls.
            Context.Content = new { campaignId = id };
            await RequestApi();
            ApiResponse = new ResumeCampaignResponse { };
            return ApiResponse;
        }
        #endregion
    }

    public class ResumeCampaignResponse : EbayApiResponse
    {
    }

    public class ResumePromotionRequest : EbayApiRequest
    {
        public ResumePromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public ResumePromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the promotion resume request to eBay
        /// </summary>
        public async Task<ResumePromotionResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "ResumePromotion");
            Context.Content = new { id };
            await RequestApi();
            // As with PausePromotionRequest, no property is set, so Promotion remains null.
            ApiResponse = new ResumePromotionResponse
            {

            };
            return ApiResponse;
        }
        #endregion
    }

    public class ResumePromotionResponse : EbayApiResponse
    {
        public ItemPromotionType? Promotion { get; set; }
    }

    public class UpdateAdRequest : EbayApiRequest
    {
        public UpdateAdRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        /// <summary>
        /// Declared nullable with no initializer, so it reads null before Execute without a
        /// null-forgiving default.
        /// </summary>
        public UpdateAdResponse? ApiResponse { get; set; }

        /// <summary>
        /// Sends the request to update ad to eBay
        /// </summary>
        public async Task<UpdateAdResponse?> Execute(string campaignId, AdType ad)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "UpdateAd");
            // Content captures the ad as passed in; the parameter is then reused for the reply,
            // which does not alter what was sent.
            Context.Content = new { campaignId, ad };
            ad = await RequestApi<AdType>();
            // The response carries the ad as eBay returned it, read through RequestApi<AdType>.
            ApiResponse = new UpdateAdResponse { Ad = ad };
            return ApiResponse;
        }
        #endregion
    }

    public class UpdateAdResponse : EbayApiResponse
    {
        public AdType? Ad { get; set; }
    }

    public class UpdateAdsRequest : EbayApiRequest
    {
        public UpdateAdsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public UpdateAdsResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the request to update ads to eBay
        /// </summary>
        public async Task<UpdateAdsResponse> Execute(string campaignId, List<AdType> ads)
        {
            Context.SetApi(EbayAPICodeType.Marketing, "UpdateAds");
            // Same pattern as DeleteAdsRequest: the body keeps the caller's list, and the
            // parameter is then replaced by the reply list.
            Context.Content = new { campaignId, ads };
            ads = await RequestApi<List<AdType>>();
            ApiResponse = new UpdateAdsResponse { Ads = ads };
            return ApiResponse;
        }
        #endregion
    }

    public class UpdateAdsResponse : EbayApiResponse
    {
        public List<AdType>? Ads { get; set; }
    }

    public class UpdateItemPriceMarkdownPromotionRequest : EbayApiRequest
    {
        public UpdateItemPriceMarkdownPromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public UpdateItemPriceMarkdownPromotionResponse ApiResponse { get; set; } = null!;

        /// <summary>
        /// Sends the promotion update to eBay
        /// </summary>
        public async Task<UpdateItemPriceMarkdownPromotionResponse> Execute(ItemPriceMarkdownType promo)
        {
            // The settings market overwrites MarketplaceID before the promo becomes Content.
            promo.MarketplaceID = SettingsHelper.Settings.AccountSettings.GetMarketBySite();
            Context.SetApi(EbayAPICodeType.Marketing, "UpdateItemPriceMarkdownPromotion");
            Context.Content = promo;
            // The result of this untyped call is not read, so the response cannot reflect anything
            // eBay returns.
            await RequestApi();
            // Promotion is the same promo passed in, so it shows the settings MarketplaceID but
            // nothing changed on the server side.
            ApiResponse = new UpdateItemPriceMarkdownPromotionResponse
            {
                Promotion = promo
            };
            return ApiResponse;
        }

        #endregion
    }

    public class UpdateItemPriceMarkdownPromotionResponse : EbayApiResponse
    {
        public ItemPriceMarkdownType? Promotion { get; set; }
    }

    public class UpdateItemPromotionRequest : EbayApiRequest
    {
        public UpdateItemPromotionRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public UpdateItemPromotionResponse ApiResponse { get; set; } = null;

        /// <summary>
        /// Sends the promotion update to eBay
        /// </summary>
        public async Task<UpdateItemPromotionResponse> Execute(ItemPromotionType promo)
        {
            // The market is forced from the settings here as well, so create and update send the
            // same MarketplaceID.
            promo.MarketplaceID = SettingsHelper.Settings.AccountSettings.GetMarketBySite();
            Context.SetApi(EbayAPICodeType.Marketing, "UpdateItemPromotion");
            Context.Content = promo;
            await RequestApi();
            // As in the markdown update, the response holds the promo that was sent, because the
            // reply of the untyped call above is discarded.
            ApiResponse = new UpdateItemPromotionResponse
            {
                Promotion = promo
            };
            return ApiResponse;
        }
        #endregion
    }

    public class UpdateItemPromotionResponse : EbayApiResponse
    {
        public ItemPromotionType? Promotion { get; set; }
    }

}

/*
 * Updates a fulfillment policy after setting its marketplace from the account's site. With
 * business policies enabled it goes through the Account API. Otherwise it is sent by PUT to
 * /v2/ebay/policies/{FulfillmentPolicyID} with type FULFILLMENT and the site. Either way, the
 * returned policy replaces the one passed in before it is wrapped.
 */
using rensatro.Models.Ebay.Account;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class UpdateFulfillmentPolicyRequest : EbayApiRequest
    {
        public UpdateFulfillmentPolicyResponse ApiResponse { get; set; }

        public UpdateFulfillmentPolicyRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<UpdateFulfillmentPolicyResponse> Execute(FulfillmentPolicyType policy)
        {
            // This changes the caller's object, so the new marketplace is visible to the caller
            // even if the update that follows throws.
            policy.MarketplaceId = SettingsHelper.Settings.AccountSettings.GetMarketBySite();

            // Read on each call, so a settings change applies to the next Execute.
            if (SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled())
            {
                Context.SetApi(EbayAPICodeType.Account, "UpdateFulfillmentPolicy");
                Context.Content = policy;
                policy = await RequestApi<FulfillmentPolicyType>();
            }
            else
            {
                (_, policy) = await ApiClient.Put<FulfillmentPolicyType>($"/v2/ebay/policies/{policy.FulfillmentPolicyID}?type=FULFILLMENT&site={SettingsHelper.Settings.AccountSettings.SiteID}", policy);
            }
            
            ApiResponse = new UpdateFulfillmentPolicyResponse { FulfillmentPolicy = policy };
            return ApiResponse;
        }
    }

    public class UpdateFulfillmentPolicyResponse : EbayApiResponse
    {
        public FulfillmentPolicyType FulfillmentPolicy { get; set; }
    }
}

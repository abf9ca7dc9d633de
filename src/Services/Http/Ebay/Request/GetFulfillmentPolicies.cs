using rensatro.Models.Ebay.Account;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// With business policies enabled, fulfillment (shipping) policies come from the marketplace.
    /// Otherwise they come from the companion backend, filtered by type FULFILLMENT and the
    /// configured site.
    /// </summary>
    public class GetFulfillmentPoliciesRequest : EbayApiRequest
    {
        public GetFulfillmentPoliciesResponse ApiResponse { get; set; }

        public GetFulfillmentPoliciesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetFulfillmentPoliciesResponse> Execute()
        {
            List<FulfillmentPolicyType> policies;

            if (SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled())
            {
                Context.SetApi(EbayAPICodeType.Account, "GetFulfillmentPolicies");
                policies = await RequestApi<List<FulfillmentPolicyType>>();
            }
            else
            {
                (_, policies) = await ApiClient.Get<List<FulfillmentPolicyType>>($"/v2/ebay/policies?type=FULFILLMENT&site={SettingsHelper.Settings.AccountSettings.SiteID}");
            }

            ApiResponse = new GetFulfillmentPoliciesResponse { FulfillmentPolicies = policies };
            return ApiResponse;
        }
    }

    public class GetFulfillmentPoliciesResponse : EbayApiResponse
    {
        public List<FulfillmentPolicyType> FulfillmentPolicies { get; set; }
    }
}

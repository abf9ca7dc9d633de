/*
 * Lists return policies from one of two sources, chosen by the business-policies setting. When the
 * setting is enabled they come from the Account API. Otherwise they come from a GET through
 * ApiClient to /v2/ebay/policies, filtered to type RETURN and the account's site. Both paths yield
 * the same list type, which is wrapped in the response.
 */
using rensatro.Models.Ebay.Account;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetReturnPoliciesRequest : EbayApiRequest
    {
        public GetReturnPoliciesResponse ApiResponse { get; set; }

        public GetReturnPoliciesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetReturnPoliciesResponse> Execute()
        {
            List<ReturnPolicyType> policies;

            // The setting is read on every Execute rather than captured in the constructor, so a
            // change takes effect on the next call.
            if (SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled())
            {
                Context.SetApi(EbayAPICodeType.Account, "GetReturnPolicies");
                policies = await RequestApi<List<ReturnPolicyType>>();
            }
            else
            {
                (_, policies) = await ApiClient.Get<List<ReturnPolicyType>>($"/v2/ebay/policies?type=RETURN&site={SettingsHelper.Settings.AccountSettings.SiteID}");
            }

            // On the fallback path, the first element of the tuple from ApiClient.Get is
            // discarded; only the list, null included, reaches the response.
            ApiResponse = new GetReturnPoliciesResponse { ReturnPolicies = policies };
            return ApiResponse;
        }
    }

    public class GetReturnPoliciesResponse : EbayApiResponse
    {
        public List<ReturnPolicyType> ReturnPolicies { get; set; }
    }
}

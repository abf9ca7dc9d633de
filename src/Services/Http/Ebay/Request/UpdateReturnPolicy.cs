/*
 * Updates a return policy after setting its marketplace from the account's site. The Account API
 * is used when business policies are enabled. Otherwise the policy is sent by PUT to
 * /v2/ebay/policies/{ReturnPolicyID} with type RETURN and the site. The response carries the
 * policy returned by whichever call ran.
 */
using rensatro.Models.Ebay.Account;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class UpdateReturnPolicyRequest : EbayApiRequest
    {
        public UpdateReturnPolicyResponse ApiResponse { get; set; }

        public UpdateReturnPolicyRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<UpdateReturnPolicyResponse> Execute(ReturnPolicyType policy)
        {
            // Done before the branch so both paths send the marketplace; it changes the caller's
            // object in place.
            policy.MarketplaceId = SettingsHelper.Settings.AccountSettings.GetMarketBySite();
            
            if (SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled())
            {
                Context.SetApi(EbayAPICodeType.Account, "UpdateReturnPolicy");
                Context.Content = policy;
                policy = await RequestApi<ReturnPolicyType>();
            }
            else
            {
                (_, policy) = await ApiClient.Put<ReturnPolicyType>($"/v2/ebay/policies/{policy.ReturnPolicyID}?type=RETURN&site={SettingsHelper.Settings.AccountSettings.SiteID}", policy);
            }

            // Both paths reassign policy, so the response holds the returned copy, null included,
            // rather than the argument.
            ApiResponse = new UpdateReturnPolicyResponse { ReturnPolicy = policy };
            return ApiResponse;
        }
    }

    public class UpdateReturnPolicyResponse : EbayApiResponse
    {
        public ReturnPolicyType ReturnPolicy { get; set; }
    }
}

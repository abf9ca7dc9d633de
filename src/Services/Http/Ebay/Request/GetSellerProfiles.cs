/*
 * Loads the seller's payment, shipping and return profiles in one call and prepares them for
 * display. The source is decided by a setting captured when the object is built: the
 * BusinessPolicies API, or a GET to /v2/ebay/profiles for the account's site. After either path, a
 * null result is replaced by an empty response. Every profile in each list that is present then
 * has InitDisplayName called on it.
 */
using rensatro.Models.Ebay;
using rensatro.Services.Http.Ebay;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetSellerProfilesRequest : EbayApiRequest
    {
        public bool BusinessPolicies { get; set; }
        public GetSellerProfilesResponse ApiResponse { get; set; }

        public GetSellerProfilesRequest(RequestContext context)
        {
            // Captured once here, so a settings change made after construction does not switch the
            // path taken by this instance's Execute.
            BusinessPolicies = SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled();
            Context = context;
        }

        public async Task<GetSellerProfilesResponse> Execute()
        {
            // Set on both paths, although only the business-policies branch goes through
            // RequestApi.
            Context.SetApi(EbayAPICodeType.BusinessPolicies, "GetSellerProfiles");

            if (!BusinessPolicies)
            {
                var (_, response) = await ApiClient.Get<GetSellerProfilesResponse>($"/v2/ebay/profiles?site={SettingsHelper.Settings.AccountSettings.SiteID}");
                ApiResponse = response;
            }
            else
            {
                ApiResponse = await RequestApi<GetSellerProfilesResponse>();
            }

            // Guarantees a non-null response for the three list checks below and for callers.
            if (ApiResponse == null)
            {
                ApiResponse = new GetSellerProfilesResponse();
            }

            // Both the wrapper and its inner list may be missing. The null-conditional check skips
            // a list when either one is null, rather than throwing.
            if (ApiResponse.PaymentProfileList?.PaymentProfile != null)
            {
                foreach (var profile in ApiResponse.PaymentProfileList.PaymentProfile)
                {
                    profile.InitDisplayName();
                }
            }

            if (ApiResponse.ShippingPolicyProfile?.ShippingPolicyProfile != null)
            {
                foreach (var profile in ApiResponse.ShippingPolicyProfile.ShippingPolicyProfile)
                {
                    profile.InitDisplayName();
                }
            }

            if (ApiResponse.ReturnPolicyProfileList?.ReturnPolicyProfile != null)
            {
                foreach (var profile in ApiResponse.ReturnPolicyProfileList.ReturnPolicyProfile)
                {
                    profile.InitDisplayName();
                }
            }

            return ApiResponse;
        }
    }

    public class GetSellerProfilesResponse : EbayApiResponse
    {
        public PaymentProfileList PaymentProfileList { get; set; }
        public ReturnPolicyProfileList ReturnPolicyProfileList { get; set; }
        public ShippingPolicyProfiles ShippingPolicyProfile { get; set; }
    }
}

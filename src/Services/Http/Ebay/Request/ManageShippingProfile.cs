/*
 * Creates or updates a shipping profile from a ShippingPolicyInfo plus the id, name, description
 * and default flag set on the request beforehand. Depending on the setting captured at
 * construction, the profile is sent either to the BusinessPolicies API as AddShippingProfile or
 * SetShippingProfile, or directly to /v2/ebay/profiles with type SHIPPING by POST or PUT. Either
 * way the response carries a profile whose display name is initialised, and Success is set.
 */
using rensatro.Models.Ebay;
using rensatro.Services.Http.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class ManageShippingProfileRequest : EbayApiRequest
    {
        public bool BusinessPolicies { get; set; }
        public long ProfileId { get; set; }
        public bool IsDefault { get; set; }
        public string ProfileDesc { get; set; }
        public string ProfileName { get; set; }
        public ShippingPolicyInfo ShippingPolicyInfo { get; set; }
        public ManageShippingProfileResponse ApiResponse { get; set; }

        public ManageShippingProfileRequest(RequestContext context)
        {
            // Captured here once; Execute relies on this stored value, not on the current setting.
            BusinessPolicies = SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled();
            Context = context;
        }

        public async Task<ManageShippingProfileResponse> Execute(ShippingPolicyInfo shippingPolicyInfo, CRUDCodeType action)
        {
            ShippingPolicyInfo = shippingPolicyInfo;
            // The action goes onto the context before branching, so both paths record it.
            Context.Method = action;

            // One category group with Default taken from IsDefault. ProfileType SHIPPING lines up
            // with the type query parameter on the direct HTTP path.
            ShippingPolicyProfile profile = new ShippingPolicyProfile
            {
                ProfileId = ProfileId,
                ProfileDesc = ProfileDesc,
                ProfileName = ProfileName,
                ShippingPolicyInfo = shippingPolicyInfo,
                ProfileType = "SHIPPING",
                CategoryGroups = new CategoryGroups
                {
                    CategoryGroup = new List<CategoryGroup>
                        {
                            new CategoryGroup { Default = IsDefault }
                        }
                }
            };

            if (BusinessPolicies)
            {
                Context.Content = profile;

                switch (action)
                {
                    case CRUDCodeType.Create:
                        Context.SetApi(EbayAPICodeType.BusinessPolicies, "AddShippingProfile");
                        break;
                    case CRUDCodeType.Update:
                        Context.SetApi(EbayAPICodeType.BusinessPolicies, "SetShippingProfile");
                        break;
                }

                // Null from RequestApi is replaced by an empty response, so the shared lines after
                // the branch need no null check.
                ApiResponse = await RequestApi<ManageShippingProfileResponse>() ?? new ManageShippingProfileResponse();
            }
            else
            {
                RequestResource resource = new RequestResource
                {
                    Content = profile
                };

                // Create keeps the profile returned by the POST. Update sends a PUT to a URL built
                // from ProfileId, for example /v2/ebay/profiles/7?type=SHIPPING&site=..., and the
                // response carries the locally built profile instead. An unset ProfileId of 0
                // would put 0 in that URL.
                switch (action)
                {
                    case CRUDCodeType.Create:
                        resource.SetPath($"/v2/ebay/profiles?type=SHIPPING&site={SettingsHelper.Settings.AccountSettings.SiteID}");
                        resource.Method = HttpMethod.POST;
                        (_, profile) = await ApiClient.SendRequest<ShippingPolicyProfile>(resource);
                        break;
                    case CRUDCodeType.Update:
                        resource.SetPath($"/v2/ebay/profiles/{ProfileId}?type=SHIPPING&site={SettingsHelper.Settings.AccountSettings.SiteID}");
                        resource.Method = HttpMethod.PUT;
                        await ApiClient.SendRequest(resource);
                        break;
                }

                ApiResponse = new ManageShippingProfileResponse { ShippingPolicyProfile = profile };
            }

            // The null-conditional call tolerates an empty fallback response or a POST that
            // returned no profile.
            ApiResponse.ShippingPolicyProfile?.InitDisplayName();
            // Set only after every awaited call has returned without throwing; the content of the
            // response is not checked.
            ApiResponse.Success = true;
            return ApiResponse;
        }
    }

    public class ManageShippingProfileResponse : EbayApiResponse
    {
        public bool Success { get; set; }
        public ShippingPolicyProfile ShippingPolicyProfile { get; set; }
    }
}

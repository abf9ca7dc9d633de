/*
 * Creates or updates a return policy profile that carries both domestic and international return
 * terms. The id, name, description and default flag come from properties set beforehand, while the
 * two policy infos and the action are passed to Execute. The built profile goes either to the
 * BusinessPolicies API as AddReturnProfile or SetReturnProfile, or to /v2/ebay/profiles with type
 * RETURN_POLICY by POST or PUT. Which one is used depends on the setting captured in the
 * constructor. The resulting profile then has its display name prepared.
 */
using rensatro.Models.Ebay;
using rensatro.Services.Http.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class ManageReturnPolicyProfileRequest : EbayApiRequest
    {
        public bool BusinessPolicies { get; set; }
        public long ProfileId { get; set; }
        public bool IsDefault { get; set; }
        public string ProfileDesc { get; set; }
        public string ProfileName { get; set; }
        public ReturnPolicyInfo ReturnPolicyInfo { get; set; }
        public ReturnPolicyInfo InternationalReturnPolicyInfo { get; set; }
        public ManageReturnPolicyProfileResponse ApiResponse { get; set; }

        public ManageReturnPolicyProfileRequest(RequestContext context)
        {
            // Read once at construction, so later settings changes do not switch the path this
            // instance takes.
            BusinessPolicies = SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled();
            Context = context;
        }

        public async Task<ManageReturnPolicyProfileResponse> Execute(ReturnPolicyInfo returnPolicyInfo, ReturnPolicyInfo intlReturnPolicyInfo, CRUDCodeType action)
        {
            ReturnPolicyInfo = returnPolicyInfo;
            // Recorded on the context before the branch, so it is set on both the API path and the
            // direct HTTP path.
            Context.Method = action;

            // The domestic and international infos sit side by side on one profile. The category
            // group list always has a single entry, whose Default mirrors IsDefault. ProfileType
            // RETURN_POLICY matches the type query parameter used below.
            ReturnPolicyProfile profile = new ReturnPolicyProfile
            {
                ProfileId = ProfileId,
                ProfileDesc = ProfileDesc,
                ProfileName = ProfileName,
                ReturnPolicyInfo = returnPolicyInfo,
                InternationalReturnPolicyInfo = intlReturnPolicyInfo,
                ProfileType = "RETURN_POLICY",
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
                        Context.SetApi(EbayAPICodeType.BusinessPolicies, "AddReturnProfile");
                        break;
                    case CRUDCodeType.Update:
                        Context.SetApi(EbayAPICodeType.BusinessPolicies, "SetReturnProfile");
                        break;
                }

                // A null result from RequestApi falls back to an empty response, which keeps the
                // display-name and Success lines free of null checks.
                ApiResponse = await RequestApi<ManageReturnPolicyProfileResponse>() ?? new ManageReturnPolicyProfileResponse();
            }
            else
            {
                RequestResource resource = new RequestResource
                {
                    Content = profile
                };

                // Create replaces the local profile with the one the POST returns. Update sends a
                // PUT to a URL built from ProfileId, for example
                // /v2/ebay/profiles/42?type=RETURN_POLICY&site=..., and returns the profile as
                // built locally. ProfileId must therefore be set before an update.
                switch (action)
                {
                    case CRUDCodeType.Create:
                        resource.SetPath($"/v2/ebay/profiles?type=RETURN_POLICY&site={SettingsHelper.Settings.AccountSettings.SiteID}");
                        resource.Method = HttpMethod.POST;
                        (_, profile) = await ApiClient.SendRequest<ReturnPolicyProfile>(resource);
                        break;
                    case CRUDCodeType.Update:
                        resource.SetPath($"/v2/ebay/profiles/{ProfileId}?type=RETURN_POLICY&site={SettingsHelper.Settings.AccountSettings.SiteID}");
                        resource.Method = HttpMethod.PUT;
                        await ApiClient.SendRequest(resource);
                        break;
                }

                ApiResponse = new ManageReturnPolicyProfileResponse { ReturnPolicyProfile = profile };
            }

            // Skipped without error when the fallback response is empty or the POST returned no
            // profile.
            ApiResponse.ReturnPolicyProfile?.InitDisplayName();
            // Reached only if no awaited call threw, so Success marks that the call completed
            // rather than reflecting any field of the response.
            ApiResponse.Success = true;
            return ApiResponse;
        }
    }

    public class ManageReturnPolicyProfileResponse : EbayApiResponse
    {
        public bool Success { get; set; }
        public ReturnPolicyProfile ReturnPolicyProfile { get; set; }
    }
}

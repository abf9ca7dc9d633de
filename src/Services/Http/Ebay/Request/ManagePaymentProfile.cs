/*
 * Creates or updates a payment profile. ProfileId, ProfileDesc, ProfileName and IsDefault are read
 * from properties, so callers set them before Execute; the payment details and the action arrive
 * as arguments. One PaymentProfile is built and sent according to the setting captured at
 * construction. It goes either to the BusinessPolicies API as AddPaymentProfile or
 * SetPaymentProfile, or to /v2/ebay/profiles by POST or PUT. The resulting profile, if any, then
 * has its display name prepared.
 */
using rensatro.Models.Ebay;
using rensatro.Services.Http.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class ManagePaymentProfileRequest : EbayApiRequest
    {
        public bool BusinessPolicies { get; set; }
        public long ProfileId { get; set; }
        public bool IsDefault { get; set; }
        public string ProfileDesc { get; set; }
        public string ProfileName { get; set; }
        public PaymentInfo PaymentInfo { get; set; }
        public ManagePaymentProfileResponse ApiResponse { get; set; }

        public ManagePaymentProfileRequest(RequestContext context)
        {
            // Captured at construction, so Execute keeps using this value even if the setting
            // changes later.
            BusinessPolicies = SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled();
            Context = context;
        }

        public async Task<ManagePaymentProfileResponse> Execute(PaymentInfo paymentInfo, CRUDCodeType action)
        {
            PaymentInfo = paymentInfo;
            // The action is recorded on the context as well as steering the two switches below.
            Context.Method = action;

            // The category group list holds exactly one entry, whose Default mirrors IsDefault.
            // ProfileType PAYMENT matches the type query parameter used on the direct HTTP path.
            PaymentProfile profile = new PaymentProfile
            {
                ProfileId = ProfileId,
                ProfileDesc = ProfileDesc,
                ProfileName = ProfileName,
                PaymentInfo = paymentInfo,
                ProfileType = "PAYMENT",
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
                        Context.SetApi(EbayAPICodeType.BusinessPolicies, "AddPaymentProfile");
                        break;
                    case CRUDCodeType.Update:
                        Context.SetApi(EbayAPICodeType.BusinessPolicies, "SetPaymentProfile");
                        break;
                }

                // A null result from RequestApi becomes an empty response, so the lines after the
                // branch can run without a null check.
                ApiResponse = await RequestApi<ManagePaymentProfileResponse>() ?? new ManagePaymentProfileResponse();
            }
            else
            {
                RequestResource resource = new RequestResource
                {
                    Content = profile
                };

                // Create adopts the profile returned by the POST. Update sends a PUT to a URL
                // built from ProfileId, for example /v2/ebay/profiles/42?type=PAYMENT&site=...,
                // and keeps the locally built profile as the result. With the default ProfileId of
                // 0, an update would target /v2/ebay/profiles/0.
                switch (action)
                {
                    case CRUDCodeType.Create:
                        resource.SetPath($"/v2/ebay/profiles?type=PAYMENT&site={SettingsHelper.Settings.AccountSettings.SiteID}");
                        resource.Method = HttpMethod.POST;
                        (_, profile) = await ApiClient.SendRequest<PaymentProfile>(resource);
                        break;
                    case CRUDCodeType.Update:
                        resource.SetPath($"/v2/ebay/profiles/{ProfileId}?type=PAYMENT&site={SettingsHelper.Settings.AccountSettings.SiteID}");
                        resource.Method = HttpMethod.PUT;
                        await ApiClient.SendRequest(resource);
                        break;
                }

                ApiResponse = new ManagePaymentProfileResponse { PaymentProfile = profile };
            }

            // The null-conditional call covers an empty fallback response and a null profile from
            // the POST.
            ApiResponse.PaymentProfile?.InitDisplayName();
            // This line is reached only when none of the awaited calls threw, so Success records
            // completion rather than any checked content of the response.
            ApiResponse.Success = true;
            return ApiResponse;
        }
    }

    public class ManagePaymentProfileResponse : EbayApiResponse
    {
        public bool Success { get; set; }
        public PaymentProfile PaymentProfile { get; set; }
    }
}

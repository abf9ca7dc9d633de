/*
 * Deletes a seller profile by id, choosing the route by the setting captured at construction. The
 * route is either an HTTP DELETE to /v2/ebay/profiles/{id} or the BusinessPolicies RemoveProfile
 * operation. A success response is returned once the chosen call completes without throwing.
 */
using rensatro.Models.Ebay;
using rensatro.Services.Http.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class RemoveProfileRequest : EbayApiRequest
    {
        public bool BusinessPolicies { get; set; }
        public long ProfileId { get; set; }
        public RemoveProfileResponse ApiResponse { get; set; }

        public RemoveProfileRequest(RequestContext context)
        {
            BusinessPolicies = SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled();
            Context = context;
        }

        public async Task<RemoveProfileResponse> Execute(long profileId)
        {
            ProfileId = profileId;
            Context.SetApi(EbayAPICodeType.BusinessPolicies, "RemoveProfile");

            if (!BusinessPolicies)
            {
                await ApiClient.Delete($"/v2/ebay/profiles/{ProfileId}");
            }
            else
            {
                // This path sends the id as a dictionary entry keyed ProfileId, whereas the DELETE
                // path carries it in the URL.
                Context.Content = new Dictionary<string, object>
                {
                    { "ProfileId", ProfileId }
                };

                await RequestApi();
            }

            return new RemoveProfileResponse
            {
                Success = true
            };
        }
    }

    public class RemoveProfileResponse : EbayApiResponse
    {
        public bool Success { get; set; }
    }
}

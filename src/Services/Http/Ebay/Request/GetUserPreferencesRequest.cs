/*
 * Reads user preferences through the Trading call GetUserPreferences and returns the parsed
 * response, which may be null.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetUserPreferencesRequest : EbayApiRequest
    {
        public GetUserPreferencesResponse ApiResponse { get; set; }

        public GetUserPreferencesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetUserPreferencesResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetUserPreferences");
            ApiResponse = await RequestApi<GetUserPreferencesResponse>();
            return ApiResponse;
        }
    }

    public class GetUserPreferencesResponse : EbayApiResponse
    {
        /// <summary>
        /// UseBusinessPolicies is the only field kept from the reply. An absent value reads as
        /// false.
        /// </summary>
        public bool UseBusinessPolicies { get; set; }
    }
}

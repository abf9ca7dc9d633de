/*
 * Reads store preferences through the Trading call GetStorePreferences. Callers always get a
 * non-null response with a non-null StorePreferences.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetStorePreferencesRequest : EbayApiRequest
    {
        public GetStorePreferencesResponse ApiResponse { get; set; }

        public GetStorePreferencesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetStorePreferencesResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetStorePreferences");
            // The null-coalescing fallback runs before the property check below, so that check
            // never dereferences null.
            ApiResponse = await RequestApi<GetStorePreferencesResponse>() ?? new GetStorePreferencesResponse();
            // Missing preferences are defaulted to an empty object.
            if (ApiResponse.StorePreferences == null)
            {
                ApiResponse.StorePreferences = new StorePreferencesType();
            }
            return ApiResponse;
        }
    }

    public class GetStorePreferencesResponse : EbayApiResponse
    {
        public StorePreferencesType StorePreferences { get; set; }
    }
}

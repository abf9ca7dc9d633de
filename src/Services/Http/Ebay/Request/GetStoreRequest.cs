/*
 * Reads the store through the Trading call GetStore, without setting content, and returns the
 * parsed response unchanged. A null result is passed straight to the caller, and Store itself may
 * also be null.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetStoreRequest : EbayApiRequest
    {
        public GetStoreResponse ApiResponse { get; set; }

        public GetStoreRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetStoreResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetStore");
            ApiResponse = await RequestApi<GetStoreResponse>();
            return ApiResponse;
        }
    }

    public class GetStoreResponse : EbayApiResponse
    {
        public StoreType Store { get; set; }
    }
}

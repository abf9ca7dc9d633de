/*
 * Reads the user through the Trading call GetUser, without setting content, and returns the parsed
 * response as is. Both ApiResponse and its User may be null.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetUserRequest : EbayApiRequest
    {
        public GetUserResponse ApiResponse { get; set; }

        public GetUserRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetUserResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetUser");
            ApiResponse = await RequestApi<GetUserResponse>();
            return ApiResponse;
        }
    }

    public class GetUserResponse : EbayApiResponse
    {
        public UserType User { get; set; }
    }
}

/*
 * Fetches one return policy by id from the Account API and wraps it in a response, in the same way
 * as the single payment policy request.
 */
using rensatro.Models.Ebay.Account;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetReturnPolicyRequest : EbayApiRequest
    {
        public GetReturnPolicyResponse ApiResponse { get; set; }

        public GetReturnPolicyRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetReturnPolicyResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Account, "GetReturnPolicy");
            // The member name id comes from the parameter name, so renaming the parameter changes
            // the name carried on the content.
            Context.Content = new { id };
            ReturnPolicyType policy = await RequestApi<ReturnPolicyType>();
            ApiResponse = new GetReturnPolicyResponse { ReturnPolicy = policy };
            return ApiResponse;
        }
    }

    public class GetReturnPolicyResponse : EbayApiResponse
    {
        public ReturnPolicyType ReturnPolicy { get; set; }
    }
}

/*
 * Retrieves one payment policy by its id from the Account API and wraps it in a response object.
 */
using rensatro.Models.Ebay.Account;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetPaymentPolicyRequest : EbayApiRequest
    {
        public GetPaymentPolicyResponse ApiResponse { get; set; }

        public GetPaymentPolicyRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetPaymentPolicyResponse> Execute(string id)
        {
            Context.SetApi(EbayAPICodeType.Account, "GetPaymentPolicy");
            // The anonymous object's member takes its name, id, from the parameter, so renaming
            // the parameter also renames the member placed on the content.
            Context.Content = new { id };
            PaymentPolicyType policy = await RequestApi<PaymentPolicyType>();
            ApiResponse = new GetPaymentPolicyResponse { PaymentPolicy = policy };
            return ApiResponse;
        }
    }

    public class GetPaymentPolicyResponse : EbayApiResponse
    {
        public PaymentPolicyType PaymentPolicy { get; set; }
    }
}

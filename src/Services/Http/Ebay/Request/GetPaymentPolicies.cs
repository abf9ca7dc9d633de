/*
 * Fetches the seller's payment policies from the Account API, but only when business policies are
 * enabled in the account settings. Otherwise it returns at once with an empty list and makes no
 * request.
 */
using rensatro.Models.Ebay.Account;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetPaymentPoliciesRequest : EbayApiRequest
    {
        public GetPaymentPoliciesResponse ApiResponse { get; set; }

        public GetPaymentPoliciesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetPaymentPoliciesResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Account, "GetPaymentPolicies");

            // The early return does not assign ApiResponse, so that property keeps its previous
            // value on this path, while the caller still gets a non-null, empty list.
            if (!SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled())
            {
                return new GetPaymentPoliciesResponse { PaymentPolicies = new List<PaymentPolicyType>() };
            }

            List<PaymentPolicyType> policies = await RequestApi<List<PaymentPolicyType>>();
            ApiResponse = new GetPaymentPoliciesResponse { PaymentPolicies = policies };
            return ApiResponse;
        }
    }

    public class GetPaymentPoliciesResponse : EbayApiResponse
    {
        public List<PaymentPolicyType> PaymentPolicies { get; set; }
    }
}

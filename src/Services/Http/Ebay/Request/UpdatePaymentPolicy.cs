/*
 * Updates a payment policy through the Account API after setting its marketplace from the
 * account's site. Unlike the return and fulfillment updates, there is no second path for accounts
 * without business policies.
 */
using rensatro.Models.Ebay.Account;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class UpdatePaymentPolicyRequest : EbayApiRequest
    {
        public UpdatePaymentPolicyResponse ApiResponse { get; set; }

        public UpdatePaymentPolicyRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<UpdatePaymentPolicyResponse> Execute(PaymentPolicyType policy)
        {
            policy.MarketplaceId = SettingsHelper.Settings.AccountSettings.GetMarketBySite();
            Context.SetApi(EbayAPICodeType.Account, "UpdatePaymentPolicy");
            Context.Content = policy;
            // The returned policy is held apart from the argument, and only the returned one goes
            // into the response.
            PaymentPolicyType updatedPolicy = await RequestApi<PaymentPolicyType>();
            ApiResponse = new UpdatePaymentPolicyResponse { PaymentPolicy = updatedPolicy };
            return ApiResponse;
        }
    }

    public class UpdatePaymentPolicyResponse : EbayApiResponse
    {
        public PaymentPolicyType PaymentPolicy { get; set; }
    }
}

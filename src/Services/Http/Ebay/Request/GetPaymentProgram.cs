/*
 * Reads the seller's payments program status from the Account API. RequestApi is asked for
 * GetPaymentProgramResponse itself, so the returned object becomes ApiResponse directly rather
 * than being wrapped.
 */
using rensatro.Models.Ebay.Account;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetPaymentProgramRequest : EbayApiRequest
    {
        public GetPaymentProgramResponse ApiResponse { get; set; }

        public GetPaymentProgramRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetPaymentProgramResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Account, "GetPaymentProgram");
            // Unlike GetRateTable, there is no fallback here: whatever RequestApi returns, null
            // included, is stored and returned as is.
            ApiResponse = await RequestApi<GetPaymentProgramResponse>();
            return ApiResponse;
        }
    }

    public class GetPaymentProgramResponse : EbayApiResponse
    {
        public string PaymentsProgramType { get; set; }
        public string MarketplaceId { get; set; }
        public string Status { get; set; }
        public bool WasPreviouslyOptedIn { get; set; }
    }
}

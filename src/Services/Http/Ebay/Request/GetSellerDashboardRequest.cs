/*
 * Reads the seller dashboard through the Trading call GetSellerDashboard and wraps the parsed
 * SellerDashboardType in a new response object.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetSellerDashboardRequest : EbayApiRequest
    {
        public GetSellerDashboardResponse ApiResponse { get; set; }

        public GetSellerDashboardRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetSellerDashboardResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetSellerDashboard");
            // The wrapper is always created, so ApiResponse is never null here. SellerDashboard is
            // null whenever RequestApi returns null.
            ApiResponse = new GetSellerDashboardResponse { SellerDashboard = await RequestApi<SellerDashboardType>() };
            return ApiResponse;
        }
    }

    public class GetSellerDashboardResponse : EbayApiResponse
    {
        public SellerDashboardType SellerDashboard { get; set; }
    }
}

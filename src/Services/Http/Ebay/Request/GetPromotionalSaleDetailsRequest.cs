/*
 * Reads promotional sale details through the Trading call GetPromotionalSaleDetails without
 * setting any content. A null result is replaced with an empty response.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetPromotionalSaleDetailsRequest : EbayApiRequest
    {
        public GetPromotionalSaleDetailsResponse ApiResponse { get; set; }

        public GetPromotionalSaleDetailsRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetPromotionalSaleDetailsResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetPromotionalSaleDetails");
            ApiResponse = await RequestApi<GetPromotionalSaleDetailsResponse>();
            // The empty response still has a null PromotionalSaleDetails list, so callers need a
            // null check before iterating.
            if (ApiResponse == null)
            {
                ApiResponse = new GetPromotionalSaleDetailsResponse();
            }
            return ApiResponse;
        }
    }

    public class GetPromotionalSaleDetailsResponse : EbayApiResponse
    {
        public List<PromotionalSaleType> PromotionalSaleDetails { get; set; }
    }
}

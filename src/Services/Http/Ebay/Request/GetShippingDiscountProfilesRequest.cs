/*
 * Reads shipping discount profiles through the Trading call GetShippingDiscountProfiles and
 * returns the parsed response as is, which may be null. FlatShippingDiscountType nests the list of
 * DiscountProfileType one level below the response.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetShippingDiscountProfilesRequest : EbayApiRequest
    {
        public GetShippingDiscountProfilesResponse ApiResponse { get; set; }

        public GetShippingDiscountProfilesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetShippingDiscountProfilesResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetShippingDiscountProfiles");
            ApiResponse = await RequestApi<GetShippingDiscountProfilesResponse>();
            return ApiResponse;
        }
    }

    public class GetShippingDiscountProfilesResponse : EbayApiResponse
    {
        /// <summary>
        /// This is a plain bool, so an absent value reads as false.
        /// </summary>
        public bool PromotionalShippingDiscount { get; set; }
        public FlatShippingDiscountType FlatShippingDiscount { get; set; }
    }

    public class FlatShippingDiscountType
    {
        public List<DiscountProfileType> DiscountProfile { get; set; }
    }

}

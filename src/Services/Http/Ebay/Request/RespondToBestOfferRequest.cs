/*
 * Sends a response to best offers through the Trading call RespondToBestOffer. The caller's
 * RespondToBestOfferType becomes the whole content, and the parsed response is returned unchanged.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class RespondToBestOfferRequest : EbayApiRequest
    {
        public RespondToBestOfferResponse ApiResponse { get; set; }

        public RespondToBestOfferRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<RespondToBestOfferResponse> Execute(RespondToBestOfferType req)
        {
            Context.SetApi(EbayAPICodeType.Trading, "RespondToBestOffer");
            Context.Content = req;
            ApiResponse = await RequestApi<RespondToBestOfferResponse>();
            // No empty fallback is applied, so a null result reaches the caller.
            return ApiResponse;
        }
    }

    public class RespondToBestOfferResponse : EbayApiResponse
    {
        public List<BestOfferType> RespondToBestOffer { get; set; }
    }
}

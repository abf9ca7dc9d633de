/*
 * Fetches best offers through the Trading call GetBestOffers. The parameterless Execute sends an
 * empty anonymous object as content. The second overload sends a bestOfferId and itemId pair. Both
 * return the parsed response without a null fallback.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetBestOffersRequest : EbayApiRequest
    {
        public GetBestOffersResponse ApiResponse { get; set; }

        public GetBestOffersRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetBestOffersResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetBestOffers");

            // The empty anonymous object still replaces any earlier Content on the shared Context,
            // so an id pair from a previous call is not carried over.
            Context.Content = new
            {
            };

            ApiResponse = await this.RequestApi<GetBestOffersResponse>();

            return ApiResponse;
        }

        public async Task<GetBestOffersResponse> Execute(string bestOfferId, string itemId)
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetBestOffers");

            // The anonymous type's property names, bestOfferId and itemId, are the field names of
            // this content. Either value may be null.
            Context.Content = new
            {
                bestOfferId = bestOfferId,
                itemId = itemId
            };

            ApiResponse = await this.RequestApi<GetBestOffersResponse>();

            return ApiResponse;
        }
    }

    public class GetBestOffersResponse : EbayApiResponse
    {
        public List<BestOfferType> BestOfferArray { get; set; }
        public ItemType Item { get; set; }
        public List<ItemBestOffersType> ItemBestOffersArray { get; set; }

        public GetBestOffersResponse()
        {

        }
    }
}

/*
 * Requests the Negotiation API's list of eligible items and returns it inside a
 * FindEligibleItemsResponse, with no Content set.
 */
using rensatro.Models.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class FindEligibleItemsRequest : EbayApiRequest
    {
        public FindEligibleItemsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public FindEligibleItemsResponse? ApiResponse { get; set; }
        #endregion

        /// <summary>
        /// Sends the find eligible items request to eBay
        /// </summary>
        public async Task<FindEligibleItemsResponse?> Execute()
        {
            Context.SetApi(EbayAPICodeType.Negotiation, "FindEligibleItems");
            // ApiResponse is given the empty response before the await, so while the call runs, or
            // if it throws, ApiResponse is non-null with EligibleItems unset.
            var response = new FindEligibleItemsResponse();
            ApiResponse = response;
            response.EligibleItems = await RequestApi<List<EligibleItem>>();
            return ApiResponse;
        }
    }

    public class FindEligibleItemsResponse : EbayApiResponse
    {
        public List<EligibleItem>? EligibleItems { get; set; }
    }
}

/*
 * Ends several listings at once through the Trading call EndItems, sending the item ids with one
 * shared ending reason. The parsed response is then stamped with the same ids and reason. If no
 * response comes back, an empty one is stamped instead. Callers can therefore see what was asked
 * for next to the per-item result containers.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class EndItemsRequest : EbayApiRequest
    {
        public List<string> ItemIds { get; set; }

        public string EndingReason { get; set; }
        public EndItemsResponse ApiResponse { get; set; }

        public EndItemsRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<EndItemsResponse> Execute(List<string> itemIds, string endingReason)
        {
            ItemIds = itemIds;
            EndingReason = endingReason;
            Context.SetApi(EbayAPICodeType.Trading, "EndItems");
            Context.Content = new Dictionary<string, object>() { { "itemIds", ItemIds }, { "endingReason", EndingReason } };
            ApiResponse = await this.RequestApi<EndItemsResponse>();
            // A null result becomes an empty response, so the two assignments below never
            // dereference null.
            if (ApiResponse == null)
            {
                ApiResponse = new EndItemsResponse();
            }
            // These overwrite any ItemIds or EndingReason parsed from the server with the caller's
            // own values.
            ApiResponse.ItemIds = ItemIds;
            ApiResponse.EndingReason = EndingReason;
            return ApiResponse;
        }
    }

    public class EndItemsResponse : EbayApiResponse
    {
        public List<string> ItemIds { get; set; }
        public string EndingReason { get; set; }

        public List<EndItemResponseContainerType> EndItemResponseContainer { get; set; }
    }
}

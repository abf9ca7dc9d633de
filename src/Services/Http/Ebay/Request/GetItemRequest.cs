/*
 * Looks up one listing through the Trading call GetItem. The returned ItemType is wrapped in a
 * RensatroItemType and paired with the requested id in a GetItemResponse.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetItemRequest : EbayApiRequest
    {
        public string ItemID { get; set; }
        public GetItemResponse ApiResponse { get; set; }

        public GetItemRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetItemResponse> Execute(string itemId)
        {
            ItemID = itemId;

            Context.SetApi(EbayAPICodeType.Trading, "GetItem");
            // The content is a string-to-string dictionary holding only the itemID key.
            Context.Content = new Dictionary<string, string> { { "itemID", ItemID } };
            // The server result is wrapped in RensatroItemType without a null check.
            var item = await this.RequestApi<ItemType>();

            // ItemID is the caller's value rather than one read from the server result.
            ApiResponse = new GetItemResponse { ItemID = ItemID, Item = new RensatroItemType(item) };

            return ApiResponse;
        }
    }

    public class GetItemResponse : EbayApiResponse
    {
        public string ItemID { get; set; }
        public RensatroItemType Item { get; set; }
    }
}

/*
 * Relists an item through the Trading call RelistItem in one of two forms. One form takes only the
 * item id. The other takes a full RensatroItemType plus a list of fields to remove. Each Execute
 * overload only builds Context.Content and then hands off to ExecuteRequest. ExecuteRequest names
 * the call, awaits RequestApi and substitutes an empty response for null.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class RelistItemRequest : EbayApiRequest
    {
        public string ItemID { get; set; }
        public RensatroItemType Item { get; set; }
        public List<string> DeletedFields { get; set; }
        public RelistItemResponse ApiResponse { get; set; }

        public RelistItemRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<RelistItemResponse> Execute(string itemId)
        {
            ItemID = itemId;

            // The id-only form uses the key ItemID in a string dictionary, so Item and
            // DeletedFields are neither read nor sent.
            Context.Content = new Dictionary<string, string> { { "ItemID", ItemID } };
            return await ExecuteRequest();
        }

        public async Task<RelistItemResponse> Execute(RensatroItemType item, List<string> deletedFields)
        {
            Item = item;
            DeletedFields = deletedFields;
            // This form does not set ItemID, so ItemID keeps any earlier value on this instance.
            // The item itself goes under the key item.
            Context.Content = new Dictionary<string, object> { { "item", Item }, { "deletedFields", DeletedFields } };
            return await ExecuteRequest();
        }

        private async Task<RelistItemResponse> ExecuteRequest()
        {
            Context.SetApi(EbayAPICodeType.Trading, "RelistItem");
            ApiResponse = await RequestApi<RelistItemResponse>();
            if (ApiResponse == null)
            {
                ApiResponse = new RelistItemResponse();
            }
            return ApiResponse;
        }
    }

    public class RelistItemResponse : EbayApiResponse
    {
        public string ItemID { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public List<FeeType> Fees { get; set; }
    }
}

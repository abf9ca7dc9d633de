/*
 * Changes a listing's quantity and/or price through the Trading call ReviseInventoryStatus.
 * Callers set ItemID, Quantity and StartPrice, then call Execute, and only values that are set are
 * added to the content. The first InventoryStatusType in the reply is copied into a fresh
 * ReviseInventoryStatusResponse. That response stays at its defaults when the reply is empty or
 * missing.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class ReviseInventoryStatusRequest : EbayApiRequest
    {
        public string ItemID { get; set; }
        public int Quantity { get; set; }
        public AmountType StartPrice { get; set; }
        public ReviseInventoryStatusResponse ApiResponse { get; set; }

        public ReviseInventoryStatusRequest(RequestContext context)
        {
            Context = context;
            // A value of -1 marks the quantity as unset, so the check in Execute leaves it out.
            // Zero is a real quantity: setting Quantity = 0 adds quantity with value 0.
            Quantity = -1;
        }

        public async Task<ReviseInventoryStatusResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "ReviseInventoryStatus");
            Dictionary<string, object> content = new();
            // A null, empty or whitespace-only ItemID is left out of the content.
            if (!string.IsNullOrWhiteSpace(ItemID))
            {
                content.Add("itemId", ItemID);
            }

            if (Quantity >= 0)
            {
                content.Add("quantity", Quantity);
            }

            if (StartPrice != null)
            {
                content.Add("startPrice", StartPrice);
            }

            Context.Content = content;

            var inventoryStatus = await RequestApi<List<InventoryStatusType>>();

            ApiResponse = new ReviseInventoryStatusResponse();
            // With an empty or missing reply, the response keeps a null ItemID, a Quantity of 0
            // and a null StartPrice. A Quantity of 0 here therefore looks the same as a revised
            // quantity of zero.
            if (inventoryStatus != null && inventoryStatus.Any())
            {
                var result = inventoryStatus.FirstOrDefault();
                ApiResponse.ItemID = result.ItemID;
                ApiResponse.Quantity = result.Quantity;
                ApiResponse.StartPrice = result.StartPrice;
            }

            return ApiResponse;
        }
    }

    public class ReviseInventoryStatusResponse : EbayApiResponse
    {
        public string ItemID { get; set; }
        public int Quantity { get; set; }
        public AmountType StartPrice { get; set; }
    }

    /// <summary>
    /// Each element parsed from the reply has this shape, the same three fields the response
    /// exposes.
    /// </summary>
    public class InventoryStatusType
    {
        public string ItemID { get; set; }
        public int Quantity { get; set; }
        public AmountType StartPrice { get; set; }
    }
}

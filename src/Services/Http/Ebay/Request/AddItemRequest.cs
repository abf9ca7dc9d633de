using rensatro.Models;
using rensatro.Models.Ebay;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

/// <summary>
/// Trading AddItem: lists the item; the content is the RensatroItemType itself, as for
/// VerifyAddItem. With fixedPrice it goes as AddFixedPriceItem, the call for an item with
/// variations.
/// </summary>
public class AddItemRequest : EbayApiRequest
{
    public RensatroItemType Item { get; set; }

    public AddItemResponse ApiResponse { get; set; }

    public AddItemRequest(RequestContext context)
    {
        this.Context = context;
    }

    public async Task<AddItemResponse> Execute(RensatroItemType item, bool fixedPrice = false)
    {
        this.Item = item;
        Context.SetApi(EbayAPICodeType.Trading, fixedPrice ? "AddFixedPriceItem" : "AddItem");
        Context.Content = Item;

        this.ApiResponse = await this.RequestApi<AddItemResponse>();
        if (this.ApiResponse == null)
        {
            ApiResponse = new AddItemResponse();
        }

        // The listing exists once eBay returns its start time; its times and eBay ID go to the
        // eBay part of the item. The local ID stays, so the queue record keeps its key.
        if (ApiResponse.StartTime.Ticks > 0)
        {
            Item.EbayItemType.ListingDetails = new ListingDetailsType()
            {
                StartTime = ApiResponse.StartTime,
                EndTime = ApiResponse.EndTime
            };

            Item.EbayItemType.ItemID = ApiResponse.ItemID;
        }

        return this.ApiResponse;
    }
}

public class AddItemResponse : EbayApiResponse
{
    public string ItemID { get; set; }

    public DateTime StartTime { get; set; }

    public DateTime EndTime { get; set; }
}

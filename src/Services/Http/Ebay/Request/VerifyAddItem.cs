/*
 * Sends the whole item to the VerifyAddItem Trading call. When the reply has a start time, its
 * start time, end time and item id are written back onto that item before the item is attached to
 * the response.
 */
using rensatro.Models;
using rensatro.Models.Ebay;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class VerifyAddItemRequest : EbayApiRequest
{
    public RensatroItemType Item { get; set; }

	public VerifyAddItemResponse ApiResponse { get; set; }

    public VerifyAddItemRequest(RequestContext context)
    {
        this.Context = context;
    }

    public async Task<VerifyAddItemResponse> Execute(RensatroItemType item)
    {
        this.Item = item;
        Context.SetApi(EbayAPICodeType.Trading, "VerifyAddItem");
        Context.Content = Item;

        this.ApiResponse = await this.RequestApi<VerifyAddItemResponse>();
        if (this.ApiResponse == null)
		{
			ApiResponse = new VerifyAddItemResponse();
		}

		if (ApiResponse.StartTime.Ticks > 0)
		{
			// Here ListingDetails is replaced by a new object holding only the two times, so any
			// other listing details on the item are dropped; ReviseItem instead keeps the existing
			// object.
			Item.EbayItemType.ListingDetails = new ListingDetailsType()
			{
				StartTime = ApiResponse.StartTime,
				EndTime = ApiResponse.EndTime
			};

			Item.EbayItemType.ItemID = ApiResponse.ItemID;
            Item.SetItemId();
		}

        this.ApiResponse.Item = Item;
        return this.ApiResponse;
    }
}

public class VerifyAddItemResponse : EbayApiResponse
{
	public string ItemID { get; set; }

    public DateTime StartTime { get; set; }

    public DateTime EndTime { get; set; }
	
	public RensatroItemType Item { get; set; }

    public List<FeeType> Fees { get; set; }
}

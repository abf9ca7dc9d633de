/*
 * Sends the whole item as the body of a VerifyAddFixedPriceItem Trading call and returns the typed
 * reply, which carries fees, with the same item object attached. Unlike VerifyAddItem, nothing
 * from the reply is written back onto the item.
 */
using rensatro.Models.Ebay;
using rensatro.Models;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class VerifyAddFixedPriceItemRequest : EbayApiRequest
{
    public RensatroItemType Item { get; set; }

	public VerifyAddFixedPriceItemResponse ApiResponse { get; set; }

    public VerifyAddFixedPriceItemRequest(RequestContext context)
    {
        this.Context = context;
    }

    public async Task<VerifyAddFixedPriceItemResponse> Execute(RensatroItemType item)
    {
        this.Item = item;
        Context.SetApi(EbayAPICodeType.Trading, "VerifyAddFixedPriceItem");
        Context.Content = Item;

        this.ApiResponse = await this.RequestApi<VerifyAddFixedPriceItemResponse>();
        this.ApiResponse.Item = Item;
        return this.ApiResponse;
    }
}

public class VerifyAddFixedPriceItemResponse : EbayApiResponse
{
	public RensatroItemType Item { get; set; }

    public List<FeeType> Fees { get; set; }
}

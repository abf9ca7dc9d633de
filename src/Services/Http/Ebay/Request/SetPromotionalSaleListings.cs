/*
 * Sends a SetPromotionalSaleListings Trading call from properties set before Execute: the action
 * and sale id always, and the all-auction, all-fixed-price and item id fields only when set. The
 * reply is not read; Success is set true once RequestApi returns.
 */
using rensatro.Models.Ebay.Trading;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class SetPromotionalSaleListingsRequest : EbayApiRequest
{
    public ModifyActionCodeType Action { get; set; }

    public long PromotionalSaleID { get; set; }

    public bool? AllAuctionItems { get; set; }

    public bool? AllFixedPriceItems { get; set; }

    public List<string>? ItemIDs { get; set; }

	public SetPromotionalSaleListingsResponse ApiResponse { get; set; }

    public SetPromotionalSaleListingsRequest(RequestContext context)
    {
        this.Context = context;
    }

    /*
     * API Call
     */

    public async Task<SetPromotionalSaleListingsResponse> Execute()
    {
        Context.SetApi(EbayAPICodeType.Trading, "SetPromotionalSaleListings");
        // Unlike SetPromotionalSale, the sale id is always sent here under the key
        // promotionalSaleId, even when it is 0.
        Dictionary<string, object> content = new Dictionary<string, object>()
        {
            { "action", Action.ToString() },
            { "promotionalSaleId", PromotionalSaleID }
        };

        if (AllAuctionItems != null)
        {
            content.Add("allAuctionItems", AllAuctionItems);
        }

        if (AllFixedPriceItems != null)
        {
            content.Add("allFixedPriceItems", AllFixedPriceItems);
        }

        // A null ItemIDs is left out, but an empty list is still sent.
        if (ItemIDs != null)
        {
            content.Add("itemIds", ItemIDs);
        }

        Context.Content = content;

        await this.RequestApi();
        this.ApiResponse = new SetPromotionalSaleListingsResponse { Success = true };
        return ApiResponse;
    }
}

public class SetPromotionalSaleListingsResponse : EbayApiResponse
{
    public bool Success { get; set; }
}

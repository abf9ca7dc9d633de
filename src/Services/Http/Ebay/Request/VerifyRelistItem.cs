/*
 * Sends the item and a list of deleted field names to the VerifyRelistItem Trading call and
 * returns the typed reply, which may list fees, with the same item attached. Nothing from the
 * reply is copied onto the item.
 */
using rensatro.Models.Ebay;
using rensatro.Models;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class VerifyRelistItemRequest : EbayApiRequest
{
    public RensatroItemType Item { get; set; }

    public List<string> DeletedFields { get; set; }

	public VerifyRelistItemResponse ApiResponse { get; set; }

    public VerifyRelistItemRequest(RequestContext context)
    {
        this.Context = context;
    }

    public async Task<VerifyRelistItemResponse> Execute(RensatroItemType item, List<string> deletedFields)
    {
        this.Item = item;
        this.DeletedFields = deletedFields;

        Context.SetApi(EbayAPICodeType.Trading, "VerifyRelistItem");
        Context.Content = new Dictionary<string, object>()
        {
            { "item", Item },
            { "deletedFields", DeletedFields }
        };

        // An empty reply gives a response without fees.
        this.ApiResponse = await this.RequestApi<VerifyRelistItemResponse>() ?? new VerifyRelistItemResponse();
        // The item is attached after the null fallback, so even an empty reply returns the
        // caller's item.
        this.ApiResponse.Item = Item;
        return this.ApiResponse;
    }
}

public class VerifyRelistItemResponse : EbayApiResponse
{
	public RensatroItemType Item { get; set; }

    public List<FeeType> Fees { get; set; }
}

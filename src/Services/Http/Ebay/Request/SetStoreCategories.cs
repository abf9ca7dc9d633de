/*
 * Sends a SetStoreCategories Trading call with the action and category object passed to Execute.
 * The destination parent and item destination category ids are added when they were set on the
 * request beforehand. Execute overwrites Action and StoreCustomCategory, so values set on those
 * properties before the call are ignored. The reply is not read; Success is set true once
 * RequestApi returns.
 */
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class SetStoreCategoriesRequest : EbayApiRequest
{
    public StoreCategoryUpdateActionCodeType Action { get; set; }

    public StoreCustomCategoryType StoreCustomCategory { get; set; }

    public long? DestinationParentCategoryID { get; set; }

    public long? ItemDestinationCategoryID { get; set; }

	public SetStoreCategoriesResponse ApiResponse { get; set; }

    public SetStoreCategoriesRequest(RequestContext context)
    {
        this.Context = context;
    }

    /*
     * API Call
     */

    public async Task<SetStoreCategoriesResponse> Execute(StoreCategoryUpdateActionCodeType action, StoreCustomCategoryType category)
    {
        this.Action = action;
        this.StoreCustomCategory = category;

        Context.SetApi(EbayAPICodeType.Trading, "SetStoreCategories");
        // The action goes out as its enum name, and the category object is placed in the body as
        // given.
        Dictionary<string, object> content = new Dictionary<string, object>()
        {
            { "action", Action.ToString() },
            { "storeCustomCategory", StoreCustomCategory }
        };

        if (DestinationParentCategoryID != null)
        {
            content.Add("destinationParentCategoryId", DestinationParentCategoryID);
        }

        if (ItemDestinationCategoryID != null)
        {
            content.Add("itemDestinationCategoryId", ItemDestinationCategoryID);
        }

        Context.Content = content;


        await this.RequestApi();
        this.ApiResponse = new SetStoreCategoriesResponse { Success = true };
        return this.ApiResponse;
    }
}

public class SetStoreCategoriesResponse : EbayApiResponse
{
    public bool Success { get; set; }
}

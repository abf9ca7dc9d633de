/*
 * Sends an item, a list of deleted field names and a verify flag to the Trading API's ReviseItem
 * call through the shared RequestContext. It then writes the returned start time, end time and
 * item id back onto the same item object. Execute stores its arguments on the request first, and
 * the item passed in is the one attached to the response.
 */
using rensatro.Models.Ebay;
using rensatro.Models;
using System;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class ReviseItemRequest : EbayApiRequest
{
    public RensatroItemType Item { get; set; }

	public List<string> DeletedFields { get; set; }

	public bool VerifyOnly { get; set; }

	public ReviseItemResponse ApiResponse { get; set; }

	public ReviseItemRequest(RequestContext context)
	{
		this.Context = context;
	}

	public async Task<ReviseItemResponse>Execute(RensatroItemType item, List<string> deletedFields, bool verifyOnly=true)
	{
        this.Item = item;
		this.DeletedFields = deletedFields;
		this.VerifyOnly = verifyOnly;

		Context.SetApi(EbayAPICodeType.Trading, "ReviseItem");
		Context.Content = new Dictionary<string, object>()
		{
		    { "item", Item },
		    { "deletedFields", DeletedFields }, 
		    { "verifyOnly", VerifyOnly }
		};

        this.ApiResponse = await this.RequestApi<ReviseItemResponse>();
		// A null reply becomes an empty response whose default StartTime has zero ticks, so the
		// copy-back below is skipped and the item keeps its listing details.
		if (this.ApiResponse == null)
		{
			ApiResponse = new ReviseItemResponse();
		}

        if (ApiResponse.StartTime.Ticks > 0)
        {
            // Only a missing ListingDetails is created; an existing one keeps its other fields and
            // just gets new times.
            if (Item.EbayItemType.ListingDetails == null)
            {
                Item.EbayItemType.ListingDetails = new ListingDetailsType();
            }

            Item.EbayItemType.ListingDetails.StartTime = ApiResponse.StartTime;
            Item.EbayItemType.ListingDetails.EndTime = ApiResponse.EndTime;
            Item.EbayItemType.ItemID = ApiResponse.ItemID;
            Item.SetItemId();
        }

        this.ApiResponse.Item = Item;
        return this.ApiResponse;
    }
}

public class ReviseItemResponse : EbayApiResponse
{
	public string ItemID { get; set; }

	public bool VerifyOnly { get; set; }

    public DateTime StartTime { get; set; }

    public DateTime EndTime { get; set; }

    public RensatroItemType Item { get; set; }

    public List<FeeType> Fees { get; set; }
}

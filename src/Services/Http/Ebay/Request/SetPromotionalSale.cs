/*
 * Sends a SetPromotionalSale Trading call built entirely from properties set on the request before
 * Execute, which takes no arguments. Action, discount type and sale type always go out as enum
 * names, and the other fields go out only when set. The typed reply is read for its sale id,
 * falling back to the request's id, and Success is set true.
 */
using rensatro.Models.Ebay.Trading;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class SetPromotionalSaleRequest : EbayApiRequest
{
    public ModifyActionCodeType Action { get; set; }

    public DiscountCodeType DiscountType { get; set; }

    public double? DiscountValue { get; set; }

    public long PromotionalSaleID { get; set; }

    public string? PromotionalSaleName { get; set; }

    public PromotionalSaleTypeCodeType PromotionalSaleType { get; set; }

    public DateTime? PromotionalSaleStartTime { get; set; }

    public DateTime? PromotionalSaleEndTime { get; set; }

    public SetPromotionalSaleResponse ApiResponse { get; set; }

    public SetPromotionalSaleRequest(RequestContext context)
    {
        this.Context = context;
    }

    /*
     * API Call
     */

    public async Task<SetPromotionalSaleResponse> Execute()
    {
        Context.SetApi(EbayAPICodeType.Trading, "SetPromotionalSale");
        Dictionary<string, object> content = new Dictionary<string, object>()
        {
            { "action", Action.ToString() },
            { "discountType", DiscountType.ToString() },
            { "promotionalSaleType", PromotionalSaleType.ToString() },
        };

        if (DiscountValue != null)
        {
            content.Add("discountValue", DiscountValue);
        }

        // Zero counts as no sale id, so a request with PromotionalSaleID 0 sends no id at all.
        if (PromotionalSaleID != 0)
        {
            content.Add("promotionalSaleID", PromotionalSaleID);
        }

        if (PromotionalSaleName != null)
        {
            content.Add("promotionalSaleName", PromotionalSaleName);
        }

        if (PromotionalSaleStartTime != null)
        {
            content.Add("promotionalSaleStartTime", PromotionalSaleStartTime);
        }

        if (PromotionalSaleEndTime != null)
        {
            content.Add("promotionalSaleEndTime", PromotionalSaleEndTime);
        }

        Context.Content = content;

        this.ApiResponse = await this.RequestApi<SetPromotionalSaleResponse>();
        if (this.ApiResponse == null)
        {
            ApiResponse = new SetPromotionalSaleResponse();
        }

        // If the reply carries no id, the request's id is copied in: request 5 with reply 0
        // returns 5, while request 0 with reply 0 returns 0.
        if (ApiResponse.PromotionalSaleID == 0)
        {
            ApiResponse.PromotionalSaleID = PromotionalSaleID;
        }

        // Success is true on every return, whatever Status the reply holds.
        this.ApiResponse.Success = true;
        return this.ApiResponse;
    }
}

public class SetPromotionalSaleResponse : EbayApiResponse
{
    public long PromotionalSaleID { get; set; }

    public bool Success { get; set; }

    public string? Status { get; set; }
}

/*
 * Submits an OrderType through the Trading call AddOrder and returns the parsed AddOrderResponse,
 * which holds the new order's id and creation time.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class AddOrderRequest : EbayApiRequest
    {
        public OrderType Order { get; set; }
        public AddOrderResponse ApiResponse { get; set; }

        public AddOrderRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<AddOrderResponse> Execute(OrderType order)
        {
            Order = order;
            Context.SetApi(EbayAPICodeType.Trading, "AddOrder");
            // The order object itself becomes the content, rather than a dictionary of named keys.
            Context.Content = Order;
            // No empty object replaces a null result here, so callers receive whatever RequestApi
            // returns.
            ApiResponse = await RequestApi<AddOrderResponse>();
            return ApiResponse;
        }
    }

    public class AddOrderResponse : EbayApiResponse
    {
        public string OrderID { get; set; }
        public DateTime CreatedTime { get; set; }
    }
}

/*
 * Looks up one order by id through the Trading call GetOrders. It returns a GetOrdersResponse that
 * always carries the requested id. When the server returns one or more orders, the first is kept
 * as Order and OrderExists is set. Any further orders are dropped.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetOrdersRequest : EbayApiRequest
    {
        public string OrderID { get; set; }
        public GetOrdersResponse ApiResponse { get; set; }

        public GetOrdersRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetOrdersResponse> Execute(string orderId)
        {
            OrderID = orderId;
            Context.SetApi(EbayAPICodeType.Trading, "GetOrders");
            Context.Content = new Dictionary<string, string> { { "orderId", OrderID } };
            // An empty or missing list leaves OrderExists false and Order null.
            var orders = await RequestApi<List<OrderType>>();
            ApiResponse = new GetOrdersResponse { OrderID = OrderID };
            if (orders == null || !orders.Any()) return ApiResponse;
            // Any has just ruled out an empty list, so FirstOrDefault yields the first element
            // here. A null element at that position would still pass through as Order.
            ApiResponse.Order = orders.FirstOrDefault();
            ApiResponse.OrderExists = true;
            return ApiResponse;
        }
    }

    public class GetOrdersResponse : EbayApiResponse
    {
        public string OrderID { get; set; }
        public OrderType Order { get; set; }
        public bool OrderExists { get; set; }
    }
}

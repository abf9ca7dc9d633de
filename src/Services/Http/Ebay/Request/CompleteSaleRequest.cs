/*
 * Marks an order as paid and/or shipped through the Trading call CompleteSale. Callers set Paid,
 * Shipped and the shipping fields, then call Execute(orderId). Only flags that have a value decide
 * which extra keys go into the content. Success is set once RequestApi has been awaited.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class CompleteSaleRequest : EbayApiRequest
    {
        public string OrderID { get; set; }
        public bool? Paid { get; set; }
        public bool? Shipped { get; set; }
        public ShipmentTrackingDetailsType ShipmentTrackingDetails { get; set; }
        public DateTime ShippedTime { get; set; }
        public CompleteSaleResponse ApiResponse { get; set; }

        public CompleteSaleRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<CompleteSaleResponse> Execute(string orderId)
        {
            OrderID = orderId;
            Context.SetApi(EbayAPICodeType.Trading, "CompleteSale");
            var content = new Dictionary<string, object> { { "orderID", OrderID } };

            // A null Paid leaves the paid key out entirely, while false is added as false.
            if (Paid.HasValue)
            {
                content.Add("paid", Paid);
            }

            // When Shipped has any value, true or false, the tracking details and ShippedTime are
            // added too. ShippedTime reads DateTime.MinValue if it was never set, and the tracking
            // details may be null.
            if (Shipped.HasValue)
            {
                content.Add("shipped", Shipped);
                content.Add("shipmentTrackingDetails", ShipmentTrackingDetails);
                content.Add("shippedTime", ShippedTime);
            }
            Context.Content = content;
            await RequestApi();
            ApiResponse = new CompleteSaleResponse() { Success = true };
            return ApiResponse;
        }
    }

    public class CompleteSaleResponse : EbayApiResponse
    {
        public bool Success { get; set; }
    }
}

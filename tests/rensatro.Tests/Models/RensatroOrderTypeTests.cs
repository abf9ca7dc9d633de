/*
 * Checks how RensatroOrderType derives per-transaction totals and one grid row from the eBay
 * OrderType it wraps. Every call to the builder makes a fresh order: three mugs at 10 EUR with a
 * variation SKU and a tracking number, one eBay Plus cup at 10.30, and an attached shipment.
 * Because each test gets its own copy, a change made in one test, such as a cancel status, never
 * reaches another.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Shippinglabel;
using Xunit;

namespace rensatro.Tests.Models
{
    public class RensatroOrderTypeTests
    {
        private static RensatroOrderType Order()
        {
            var order = new OrderType
            {
                OrderID = "O-1",
                Total = new AmountType { Value = 40.3, CurrencyID = CurrencyCodeType.EUR },
                ShippingAddress = new AddressType { Name = "Ann Lee", Street1 = "Main 1", PostalCode = "50933", CityName = "Cologne", Country = "DE" },
                ShippedTimeSpecified = true,
                TransactionArray = new List<TransactionType>
                {
                    new TransactionType
                    {
                        // Quantities 3 and 1 are what add up to the row's QuantitySoldCount of 4.
                        QuantityPurchased = 3,
                        TransactionPrice = new AmountType { Value = 10, CurrencyID = CurrencyCodeType.EUR },
                        Item = new ItemType { ItemID = "1", Title = "Mug", SKU = "MUG" },
                        Variation = new VariationType { SKU = "MUG-RED" },
                        ShippingDetails = new ShippingDetailsType { ShipmentTrackingDetails = new List<ShipmentTrackingDetailsType> { new ShipmentTrackingDetailsType { ShipmentTrackingNumber = "T-1" } } }
                    },
                    new TransactionType
                    {
                        QuantityPurchased = 1,
                        TransactionPrice = new AmountType { Value = 10.3, CurrencyID = CurrencyCodeType.EUR },
                        Item = new ItemType { ItemID = "2", Title = "Cup" },
                        EBayPlusTransaction = true
                    }
                }
            };
            return new RensatroOrderType(order) { Shipment = new ShipmentLabelType { ID = 7 } };
        }

        [Fact]
        public void TransactionTotalsAreUnitPriceTimesQuantity()
        {
            var order = Order();

            // TotalPrice becomes unit price times quantity, in the unit price's currency: 10 × 3 =
            // 30 EUR and 10.3 × 1 = 10.3. The same call puts the variation SKU MUG-RED over the
            // item SKU MUG.
            order.InitTransactionValues();

            Assert.Equal(30, order.EbayOrder.TransactionArray[0].TotalPrice.Value);
            Assert.Equal(CurrencyCodeType.EUR, order.EbayOrder.TransactionArray[0].TotalPrice.CurrencyID);
            Assert.Equal(10.3, order.EbayOrder.TransactionArray[1].TotalPrice.Value);
            Assert.Equal("MUG-RED", order.EbayOrder.TransactionArray[0].Item.SKU);
        }

        [Fact]
        public void GridRowSumsTheOrder()
        {
            // The row takes item ID, SKU and tracking number from the first transaction and joins
            // street, postal code and city into the address. It is marked eBay Plus because the
            // second transaction is.
            var row = Order().GetConvertedColumnType(new OrderRowType());

            Assert.Equal("O-1", row.OrderID);
            Assert.Equal("Main 1, 50933 Cologne", row.BuyerAddress);
            Assert.Equal(4, row.QuantitySoldCount);
            Assert.Equal("1", row.ItemID);
            Assert.Equal("MUG-RED", row.SKU);
            Assert.Equal("T-1", row.ShipmentTrackingNumber);
            Assert.True(row.EbayPlus);
            Assert.Equal(2, row.ShipmentStatus);
            Assert.Equal("NotApplicable", row.CancelStatus);
            Assert.False(row.HasProblem);
        }

        [Fact]
        public void CancelOrInquiryMakesAProblemRow()
        {
            // Each copy gets one problem only, either a completed cancellation on the order or an
            // escalated inquiry on one transaction, and either alone must set HasProblem.
            var cancelled = Order();
            cancelled.EbayOrder.CancelStatus = CancelStatusCodeType.CancelComplete;
            cancelled.EbayOrder.CancelStatusSpecified = true;
            var inquiry = Order();
            inquiry.EbayOrder.TransactionArray[1].Status = new TransactionStatusType { InquiryStatus = InquiryStatusCodeType.TrackInquiryEscalatedPendingBuyer };

            Assert.True(cancelled.GetConvertedColumnType(new OrderRowType()).HasProblem);
            Assert.True(inquiry.GetConvertedColumnType(new OrderRowType()).HasProblem);
        }

        [Fact]
        public void MissingOrderLeavesTheRowUnfilled()
        {
            // With no eBay order wrapped, the conversion copies the OrderID without throwing and
            // leaves the address and shipment status unfilled.
            var row = new RensatroOrderType { OrderID = "O-2" }.GetConvertedColumnType(new OrderRowType());

            Assert.Equal("O-2", row.OrderID);
            Assert.Null(row.BuyerAddress);
            Assert.Equal(0, row.ShipmentStatus);
        }
    }
}

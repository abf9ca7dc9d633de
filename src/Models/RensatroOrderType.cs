/*
 * Wraps an eBay trading order together with app-side fields: private notes, a shipment label and a
 * row color. It also flattens the order into a grid row. InitTransactionValues works on the
 * wrapped order's transactions in place, filling in totals and SKUs. InitSampleData replaces every
 * field with a fixed demo order. GetConvertedColumnType copies order, address, status and tracking
 * data into a row object supplied by the caller. Both the init method and the conversion swallow
 * every exception, so a failure part way through leaves a partly updated order or row with no
 * error.
 */
using System;
using System.Collections.Generic;
using rensatro.Models.Ebay;
using rensatro.Models.Shippinglabel;
using rensatro.Services.Data;
using rensatro.Models.Ebay.Trading;

namespace rensatro.Models
{
    [Serializable]
    public class RensatroOrderType
    {
        public RensatroOrderType()
        {
        }

        /// <summary>
        /// The order must not be null, since its OrderID is read right away; OrderID is copied once
        /// and not kept in sync afterwards.
        /// </summary>
        public RensatroOrderType(OrderType order)
        {
            EbayOrder = order;
            OrderID = order.OrderID;
        }

        public string OrderID { get; set; }
        public OrderType EbayOrder { get; set; }
        public string PrivateNotes { get; set; }
        public ShipmentLabelType Shipment { get; set; }
        public string RowColor { get; set; }

        /// <summary>
        /// Works through the transactions in order. If one throws, for example when Item is null
        /// and a variation is present, the catch stops the loop silently. Transactions before it
        /// stay updated and those after it are left untouched.
        /// </summary>
        public void InitTransactionValues()
        {
            try
            {
                if (this.EbayOrder == null || this.EbayOrder.TransactionArray == null) return;
                foreach (var trans in this.EbayOrder.TransactionArray)
                {
                    // Total is unit price times quantity, in the same currency; for example 10.3
                    // EUR with QuantityPurchased 2 gives 20.6 EUR. Transactions with no price keep
                    // whatever TotalPrice they already had.
                    if (trans.TransactionPrice != null)
                    {
                        trans.TotalPrice = new AmountType
                        {
                            CurrencyID = trans.TransactionPrice.CurrencyID,
                            Value = trans.TransactionPrice.Value * trans.QuantityPurchased,
                        };
                    }

                    // The variation SKU replaces the item SKU even when it is null, so that later
                    // reads of Item.SKU see the variation's SKU.
                    if (trans.Variation != null)
                        trans.Item.SKU = trans.Variation.SKU;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Overwrites the ID, notes, order and shipment with a fixed demo order under a new unique
        /// ID. Every timestamp is set to the moment of the call.
        /// </summary>
        public void InitSampleData()
        {
            this.OrderID = ManageData.GenerateUniqueID();
            this.PrivateNotes = "rensatro";

            this.EbayOrder = new OrderType
            {
                OrderID = OrderID,
                CreatedTime = DateTime.Now,
                Total = new AmountType
                {
                    Value = 20.3,
                    CurrencyID = CurrencyCodeType.EUR
                },
                Subtotal = new AmountType
                {
                    Value = 10,
                    CurrencyID = CurrencyCodeType.EUR
                },
                PaidTime = DateTime.Now,
                PaidTimeSpecified = true,
                ShippedTime = DateTime.Now,
                ShippedTimeSpecified = true,
                CheckoutStatus = new CheckoutStatusType
                {
                    PaymentMethod = BuyerPaymentMethodCodeType.PayPal,
                },
                BuyerCheckoutMessage = "<3",
                BuyerUserID = "rensatro",

                TransactionArray = new List<TransactionType>
                {
                    new TransactionType
                    {
                        // The first transaction has no variation, so its row SKU comes from
                        // Item.SKU. It has no TotalPrice until InitTransactionValues sets it to
                        // 10.3. The second transaction's preset TotalPrice of 30 equals 10 × 3,
                        // the same value that method would compute.
                        QuantityPurchased = 1,
                        Item = new ItemType
                        {
                            ItemID = "rensatroID 1",
                            Title = "rensatro Title 1",
                            SKU = "rensatro SKU 1"
                        },
                        ShippingDetails = new ShippingDetailsType
                        {
                            ShipmentTrackingDetails = new List<ShipmentTrackingDetailsType>
                            {
                                new ShipmentTrackingDetailsType
                                {
                                    // Both demo transactions carry this same tracking number; the
                                    // row takes it from the first one.
                                    ShipmentTrackingNumber = "TRACKING_12345",
                                    ShippingCarrierUsed = "DHL"
                                }
                            }
                        },
                        Buyer = new UserType
                        {
                            Email = "support@shop.example"
                        },
                        TransactionPrice = new AmountType
                        {
                            Value = 10.3,
                            CurrencyID = CurrencyCodeType.EUR,
                        }
                    },

                    new TransactionType
                    {
                        QuantityPurchased = 3,
                        Variation = new VariationType
                        {
                            SKU = "rensatro VARIATION SKU"
                        },
                        Item = new ItemType
                        {
                            ItemID = "rensatroID 2",
                            Title = "rensatro Title 2",
                            SKU = "rensatro SKU 2"
                        },
                        Status = new TransactionStatusType
                        {
                            InquiryStatus = InquiryStatusCodeType.TrackInquiryEscalatedPendingBuyer,
                            InquiryStatusSpecified = true
                        },
                        TransactionPrice = new AmountType
                        {
                            Value = 10,
                            CurrencyID = CurrencyCodeType.EUR
                        },
                        TotalPrice = new AmountType
                        {
                            Value = 30,
                            CurrencyID = CurrencyCodeType.EUR
                        },
                        ShippingDetails = new ShippingDetailsType
                        {
                            ShipmentTrackingDetails = new List<ShipmentTrackingDetailsType>
                            {
                                new ShipmentTrackingDetailsType
                                {
                                    ShipmentTrackingNumber = "TRACKING_12345",
                                    ShippingCarrierUsed = "DHL"
                                }
                            }
                        }
                    }
                },

                ShippingAddress = new AddressType
                {
                    Name = "rensatro",
                    Street1 = "rensatro_street 1",
                    CityName = "Cologne",
                    StateOrProvince = "NRW",
                    CountryName = "Germany",
                    PostalCode = "50933",
                    Phone = "12345678"
                }
            };

            // A nonzero label ID together with a specified shipped time makes
            // GetConvertedColumnType report ShipmentStatus 2 for this demo order.
            this.Shipment = new ShipmentLabelType
            {
                ID = 1,
                Created = DateTime.Now,
                ShipmentNumber = $"rensatro_LABEL_12345"
            };

        }

        /// <summary>
        /// Fills the passed-in row and returns that same instance. A null row, a null EbayOrder or
        /// a null Total throws; the exception is caught, so the row comes back with only the fields
        /// set before the failure.
        /// </summary>
        public OrderRowType GetConvertedColumnType(OrderRowType row)
        {
            try
            {
                row.OrderID = this.OrderID;
                row.CreatedTime = this.EbayOrder.CreatedTime;
                row.BuyerCheckoutMessage = this.EbayOrder.BuyerCheckoutMessage;
                // When the cancel status is not marked as specified, the enum value is ignored and
                // NotApplicable is reported instead.
                row.CancelStatus = (this.EbayOrder.CancelStatusSpecified ? this.EbayOrder.CancelStatus : CancelStatusCodeType.NotApplicable).ToString();
                row.BuyerUserID = this.EbayOrder.BuyerUserID;
                row.TotalValue = this.EbayOrder.Total.Value;
                row.TotalCurrencyID = this.EbayOrder.Total.CurrencyID.ToString();
                row.OrderStatus = this.EbayOrder.OrderStatus.ToString();
                row.PaidTimeSpecified = this.EbayOrder.PaidTimeSpecified;
                row.ShippedTimeSpecified = this.EbayOrder.ShippedTimeSpecified;
                row.BuyerName = this.EbayOrder.ShippingAddress?.Name ?? "";
                row.PaidTime = this.EbayOrder.PaidTime;
                row.ShippedTime = this.EbayOrder.ShippedTime;
                // Zero when the order has no transaction list.
                row.ItemCount = this.EbayOrder.TransactionArray?.Count ?? 0;
                row.PrivateNotes = this.PrivateNotes;
                row.RowColor = this.RowColor;
                // Reset here and then summed in the loop below, so a reused row does not carry
                // over an old count. The demo order sums to 1 + 3 = 4.
                row.QuantitySoldCount = 0;
                // Starts from the order-level flag; the loop below can only turn it on, never off.
                row.EbayPlus = this.EbayOrder.ContainseBayPlusTransaction;

                if (this.EbayOrder.ShippingAddress != null)
                {
                    // Builds "Street1 [Street2], PostalCode City"; the demo address gives
                    // "rensatro_street 1, 50933 Cologne".
                    row.BuyerAddress = this.EbayOrder.ShippingAddress.Street1;
                    if (this.EbayOrder.ShippingAddress.Street2 != null)
                        row.BuyerAddress += $" {this.EbayOrder.ShippingAddress.Street2}";
                    row.BuyerAddress += $", {this.EbayOrder.ShippingAddress.PostalCode} {this.EbayOrder.ShippingAddress.CityName}";

                    // Reads the Country property, not CountryName. The demo address sets only
                    // CountryName, so this stays at its default value.
                    row.ShippingCountry = this.EbayOrder.ShippingAddress.Country;
                }

                // Each of these keeps the first value found across the transactions. Later
                // transactions can only fill them while they are still unset.
                var eInquiry = InquiryStatusCodeType.NotApplicable;
                var eReturn = ReturnStatusCodeType.NotApplicable;
                string trackingNumber = null;
                row.HasProblem = false;

                // When TransactionArray is null, the lifted comparison with a null count is false,
                // so the loop is skipped.
                for (int i = 0; i < this.EbayOrder.TransactionArray?.Count; i++)
                {
                    var trans = this.EbayOrder.TransactionArray[i];

                    if (!row.EbayPlus)
                    {
                        if (trans.EBayPlusTransaction)
                            row.EbayPlus = true;
                    }

                    // Only the first transaction supplies the item ID, title and SKU. A variation
                    // SKU is preferred over the item SKU, and a null SKU becomes an empty string.
                    if (i == 0)
                    {
                        row.ItemID = trans.Item.ItemID;
                        row.ItemTitle = trans.Item.Title;
                        if (trans.Variation != null)
                            row.SKU = trans.Variation.SKU ?? "";
                        else
                            row.SKU = trans.Item.SKU ?? "";
                    }

                    row.QuantitySoldCount += trans.QuantityPurchased;

                    if (trans.Status != null)
                    {
                        // A status that is specified but equal to NotApplicable leaves the value
                        // unset, so a later transaction can still fill it.
                        if (eInquiry == InquiryStatusCodeType.NotApplicable)
                        {
                            if (trans.Status.InquiryStatusSpecified)
                                eInquiry = trans.Status.InquiryStatus;
                        }
                        if (eReturn == ReturnStatusCodeType.NotApplicable)
                        {
                            if (trans.Status.ReturnStatusSpecified)
                                eReturn = trans.Status.ReturnStatus;
                        }
                    }

                    // Searches transactions in order for a non-empty tracking list. If a list's
                    // first entry is null, the number stays null and the next transaction is
                    // tried.
                    if (trackingNumber == null)
                    {
                        if (trans.ShippingDetails != null)
                        {
                            if (trans.ShippingDetails.ShipmentTrackingDetails?.Count > 0)
                                trackingNumber = trans.ShippingDetails.ShipmentTrackingDetails[0]?.ShipmentTrackingNumber;
                        }
                    }
                }

                // Any cancel, inquiry or return status other than NotApplicable flags the row. The
                // demo order is flagged through its second transaction's escalated inquiry status.
                if ((this.EbayOrder.CancelStatusSpecified && this.EbayOrder.CancelStatus != CancelStatusCodeType.NotApplicable) ||
                    eInquiry != InquiryStatusCodeType.NotApplicable ||
                    eReturn != ReturnStatusCodeType.NotApplicable)
                {
                    row.HasProblem = true;
                }

                row.ShipmentTrackingNumber = trackingNumber ?? "";
                row.InquiryStatus = eInquiry.ToString();
                row.ReturnStatus = eReturn.ToString();

                // 0 means there is no label, or the label ID is 0; 1 means there is a label but no
                // shipped time; 2 means there is a label and a shipped time.
                row.ShipmentStatus = 0;
                if (this.Shipment != null && this.Shipment.ID != 0)
                    row.ShipmentStatus = row.ShippedTimeSpecified ? 2 : 1;
            }
            catch (Exception)
            {
            }

            return row;
        }
    }
}

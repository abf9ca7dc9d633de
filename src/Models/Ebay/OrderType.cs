/*
 * Holds one order with its status, payment, shipping, totals, external transactions and the
 * TransactionType entries that make it up. It is marked [Serializable] so runtime serialization
 * accepts it.
 */
using System;
using System.Collections.Generic;
using rensatro.Models.Ebay.Trading;

namespace rensatro.Models.Ebay
{
    [Serializable()]
    public class OrderType
    {
        public string OrderID { get; set; }

        public OrderStatusCodeType OrderStatus { get; set; }

        public CheckoutStatusType CheckoutStatus { get; set; }

        public ShippingDetailsType ShippingDetails { get; set; }

        public TradingRoleCodeType CreatingUserRole { get; set; }

        public DateTime CreatedTime { get; set; }

        /// <summary>
        /// Unlike those in TransactionStatusType, these Specified flags are plain properties.
        /// Setting CreatedTime, PaidTime, ShippedTime or CancelStatus does not touch them, so the
        /// caller must set each flag alongside its value.
        /// </summary>
        public bool CreatedTimeSpecified { get; set; }

        public List<BuyerPaymentMethodCodeType> PaymentMethods { get; set; }

        public AddressType ShippingAddress { get; set; }

        public ShippingServiceOptionsType ShippingServiceSelected { get; set; }

        public AmountType Subtotal { get; set; }

        public AmountType Total { get; set; }

        public List<ExternalTransactionType> ExternalTransaction { get; set; }

        public List<TransactionType> TransactionArray { get; set; }

        public string BuyerUserID { get; set; }

        /// <summary>
        /// Non-nullable, so an unpaid order still holds DateTime.MinValue here; check
        /// PaidTimeSpecified first.
        /// </summary>
        public DateTime PaidTime { get; set; }

        public bool PaidTimeSpecified { get; set; }

        public DateTime ShippedTime { get; set; }

        public bool ShippedTimeSpecified { get; set; }

        public string BuyerCheckoutMessage { get; set; }

        public CancelStatusCodeType CancelStatus { get; set; }

        public bool CancelStatusSpecified { get; set; }

        public List<CancelDetailType> CancelDetail { get; set; }

        public bool ContainseBayPlusTransaction { get; set; }
    }
}

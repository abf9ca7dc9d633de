/*
 * Models a single sale within an order, together with its supporting types: buyer, item,
 * variation, prices, taxes, fees and status. TransactionStatusType wraps three status codes so
 * that assigning any of them also marks it present through a matching Specified flag. This lets
 * readers tell an explicit value from the enum default. All types here are [Serializable].
 */
using System;
using rensatro.Models.Ebay.Trading;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class TransactionType
    {
        public UserType Buyer { get; set; }

        public ShippingDetailsType ShippingDetails { get; set; }

        public ItemType Item { get; set; }

        /// <summary>
        /// Defaults to 0 when not set.
        /// </summary>
        public int QuantityPurchased { get; set; }

        public TransactionStatusType Status { get; set; }

        public string TransactionID { get; set; }

        public AmountType TransactionPrice { get; set; }

        public AmountType TotalPrice { get; set; }

        public VariationType Variation { get; set; }

        public TaxesType EBayCollectAndRemitTaxes { get; set; }

        /// <summary>
        /// Defaults to false, so a missing value reads as not such a transaction.
        /// </summary>
        public bool EBayPlusTransaction { get; set; }

        public AmountType FinalValueFee { get; set; }
    }

    [Serializable]
    public class TaxesType
    {
        /// <summary>
        /// Wraps one reference name and value pair, both strings.
        /// </summary>
        public TaxReferenceValue EBayReference { get; set; }
    }

    [Serializable]
    public class TaxReferenceValue
    {
        public string Value { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class TransactionStatusType
    {
        private InquiryStatusCodeType _InquiryStatus;
        /// <summary>
        /// These are public fields, so they can be cleared directly; doing so keeps the stored
        /// value but marks it absent.
        /// </summary>
        public bool InquiryStatusSpecified;
        private ReturnStatusCodeType _ReturnStatus;
        public bool ReturnStatusSpecified;
        private CancelStatusCodeType _CancelStatus;
        public bool CancelStatusSpecified;

        public InquiryStatusCodeType InquiryStatus
        {
            get
            {
                return this._InquiryStatus;
            }
            // Any assignment sets the flag, even of the default value, and reading never changes
            // it.
            set
            {
                this._InquiryStatus = value;
                this.InquiryStatusSpecified = true;
            }
        }

        public ReturnStatusCodeType ReturnStatus
        {
            get
            {
                return this._ReturnStatus;
            }
            set
            {
                this._ReturnStatus = value;
                this.ReturnStatusSpecified = true;
            }
        }

        public CancelStatusCodeType CancelStatus
        {
            get
            {
                return this._CancelStatus;
            }
            set
            {
                this._CancelStatus = value;
                this.CancelStatusSpecified = true;
            }
        }
    }

    [Serializable]
    public class CheckoutStatusType
    {
        /// <summary>
        /// The payment method (PayPal, Visa, etc.) that the buyer has selected for checkout.
        /// </summary>
        public BuyerPaymentMethodCodeType PaymentMethod { get; set; }
    }

    /// <summary>
    /// Pairs an external transaction ID with a fee or credit amount.
    /// </summary>
    [Serializable]
    public class ExternalTransactionType
    {
        public string ExternalTransactionID { get; set; }

        public AmountType FeeOrCreditAmount { get; set; }
    }

    [Serializable]
    public class CancelDetailType
    {

    }
}

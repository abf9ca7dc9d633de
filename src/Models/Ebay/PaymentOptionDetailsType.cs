/*
 * Serializable pairing of a buyer payment method enum value with its description.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class PaymentOptionDetailsType
    {
        public BuyerPaymentMethodCodeType PaymentOption { get; set; }
        public string Description { get; set; }
    }
}

/*
 * Serializable calculated-shipping inputs: an originating postal code plus domestic and
 * international packaging-handling cost amounts.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class CalculatedShippingRateType
    {
        public string OriginatingPostalCode { get; set; }
        public AmountType PackagingHandlingCosts { get; set; }
        public AmountType InternationalPackagingHandlingCosts { get; set; }
    }
}

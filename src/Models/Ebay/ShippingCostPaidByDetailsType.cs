/*
 * Serializable shipping-cost-paid-by option string paired with its description.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ShippingCostPaidByDetailsType
    {
        public string ShippingCostPaidByOption { get; set; }

        public string Description { get; set; }
    }
}

/*
 * Serializable carrier entry: a numeric ID, a description and a carrier-code enum value.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ShippingCarrierDetailsType
    {
        public int ShippingCarrierID { get; set; }

        public string Description { get; set; }

        public ShippingCarrierCodeType ShippingCarrier { get; set; }
    }
}

/*
 * Serializable pair of a carrier name string and a tracking number string.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    
    public class ShipmentTrackingDetailsType
    {
        public string ShippingCarrierUsed { get; set; }
        public string ShipmentTrackingNumber { get; set; }
    }
}

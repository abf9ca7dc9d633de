/*
 * Serializable shipping location string paired with its description.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ShippingLocationDetailsType
    {
        public string ShippingLocation { get; set; }
        public string Description { get; set; }
    }
}

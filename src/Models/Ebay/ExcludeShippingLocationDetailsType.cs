/*
 * Serializable excluded-shipping-location entry: location and region strings plus a description.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ExcludeShippingLocationDetailsType
    {
        public string Description { get; set; }
        public string Location { get; set; }
        public string Region { get; set; }
    }
}

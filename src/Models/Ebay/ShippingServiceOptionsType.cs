using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// One shipping service with its costs and priority. ShipToLocation is only used for
    /// international services.
    /// </summary>
    [Serializable]
    public class ShippingServiceOptionsType
    {
        public string ShippingService { get; set; }
        public AmountType ShippingServiceCost { get; set; }
        public AmountType ShippingServiceAdditionalCost { get; set; }
        public int ShippingServicePriority { get; set; }
        public List<string> ShipToLocation { get; set; }
    }
}

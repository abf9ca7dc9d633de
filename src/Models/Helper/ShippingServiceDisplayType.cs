using System.Collections.Generic;

namespace rensatro.Models.Helper
{
    /// <summary>
    /// One row of the shipping services in the item editor: the chosen service, its costs and,
    /// for international services, the locations it ships to. A row without a service means no
    /// shipping.
    /// </summary>
    public class ShippingServiceDisplayType
    {
        public ShippingServiceHelperType ShippingService { get; set; }
        public double ShippingServiceCost { get; set; }
        public double AdditionalShippingServiceCost { get; set; }
        public bool IsFreeShipping { get; set; }
        public List<string> ShippingLocations { get; set; }
    }
}

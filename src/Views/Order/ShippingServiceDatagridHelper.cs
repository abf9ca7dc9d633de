/*
 * Plain data row for one shipping service, holding its code, description, costs, currency,
 * international flag, destinations and an unchecked-by-default selection flag.
 */
using Syncfusion.Data.Extensions;
using System.Collections.Generic;

namespace rensatro.Views.Order
{
    public class ShippingServiceDatagridHelper
    {
        public string ShippingCodeType { get; set; }
        public string Description { get; set; }
        public bool IsChecked { get; set; } = false;
        public double ShippingCost { get; set; } = 0;
        public double ShippingAdditionalCost { get; set; } = 0;
        public string Currency { get; set; }
        public bool IsIntlShipping { get; set; } = false;
        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<string> ShipToLocations { get; set; }
    }
}

/*
 * Serializable shipping setup: domestic and international service option lists, shipping type,
 * discount flags and profile IDs, excluded locations, a rate table, tracking entries and
 * calculated-rate inputs. Every list starts null, since nothing here creates them.
 */
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ShippingDetailsType
    {
        public bool GlobalShipping { get; set; }

        public string PaymentInstructions { get; set; }
        public List<ShippingServiceOptionsType> ShippingServiceOptions { get; set; }
        /// <summary>
        /// Same element type as the domestic list; only the property name separates the
        /// international options.
        /// </summary>
        public List<ShippingServiceOptionsType> InternationalShippingServiceOption { get; set; }

        public ShippingTypeCodeType ShippingType { get; set; }
        public bool PromotionalShippingDiscount { get; set; }
        public bool InternationalPromotionalShippingDiscount { get; set; }

        public string ShippingDiscountProfileID { get; set; }

        public string InternationalShippingDiscountProfileID { get; set; }

        public List<string> ExcludeShipToLocation { get; set; }

        public RateTableDetailsType RateTableDetails { get; set; }

        public List<ShipmentTrackingDetailsType> ShipmentTrackingDetails { get; set; }

        public CalculatedShippingRateType CalculatedShippingRate { get; set; }
    }
}

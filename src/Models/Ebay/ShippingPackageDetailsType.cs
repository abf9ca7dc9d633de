/*
 * Serializable package option: a numeric ID, a description, a package-code enum, and flags for
 * default choice and dimension support.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ShippingPackageDetailsType
    {
        public int PackageID { get; set; }
        public string Description { get; set; }
        public ShippingPackageCodeType ShippingPackage { get; set; }
        public bool DefaultValue { get; set; }
        public bool DimensionsSupported { get; set; }
    }
}

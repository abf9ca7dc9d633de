using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// Package type, dimensions and weight of a listing. WeightMajor and WeightMinor are the
    /// two parts of one weight, such as kg and g.
    /// </summary>
    [Serializable]
    public class ShipPackageDetailsType
    {
        public MeasureType PackageDepth { get; set; }
        public MeasureType PackageLength { get; set; }
        public MeasureType PackageWidth { get; set; }
        public bool ShippingIrregular { get; set; }
        public ShippingPackageCodeType ShippingPackage { get; set; }
        public MeasureType WeightMajor { get; set; }
        public MeasureType WeightMinor { get; set; }
    }
}

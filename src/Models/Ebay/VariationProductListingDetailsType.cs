using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// Product identifiers of one variation.
    /// </summary>
    [Serializable]
    public class VariationProductListingDetailsType
    {
        public string EAN { get; set; }
        public string UPC { get; set; }
        public string ISBN { get; set; }
    }
}

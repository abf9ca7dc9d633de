using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// Product identifiers of a listing and its catalog product reference.
    /// </summary>
    [Serializable]
    public class ProductListingDetailsType
    {
        public string EAN { get; set; }
        public string UPC { get; set; }
        public string ISBN { get; set; }
        public string ProductReferenceID { get; set; }
        public bool IncludeeBayProductDetails { get; set; }
    }
}

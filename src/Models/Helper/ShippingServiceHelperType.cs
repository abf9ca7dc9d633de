namespace rensatro.Models.Helper
{
    /// <summary>
    /// One shipping service of the site's eBay details, as offered for selection: the service code,
    /// its display text, whether it is an international service and whether eBay accepts it
    /// when listing or combining orders.
    /// </summary>
    public class ShippingServiceHelperType
    {
        public string ShippingServiceOption { get; set; }
        public string Description { get; set; }
        public bool ValidForSellingFlow { get; set; }
        public bool InternationalService { get; set; }
    }

}

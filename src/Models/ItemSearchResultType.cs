using rensatro.Models.Ebay.Trading;

namespace rensatro.Models
{
    /// <summary>
    /// A listing as shown in a search list: ID, title, SKU, price and picture.
    /// </summary>
    public class ItemSearchResultType
    {
        public string ItemID { get; set; }
        public string Title { get; set; }
        public string SKU { get; set; }
        public double Price { get; set; }
        public CurrencyCodeType Currency { get; set; }
        public string GalleryURL { get; set; }
    }
}

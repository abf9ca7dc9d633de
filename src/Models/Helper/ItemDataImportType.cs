using rensatro.Models.Ebay;

namespace rensatro.Models.Helper
{
    /// <summary>
    /// An eBay item to import into the item editor, with the sections of it to import. Each flag
    /// names one section of ManageItem.ImportItem; NoDataReset keeps the editor's data on a site
    /// switch.
    /// </summary>
    public class ItemDataImportType
    {
        public ItemType ItemData { get; set; }

        public bool General { get; set; } = true;

        public bool Variations { get; set; } = true;

        public bool Item { get; set; } = true;

        public bool Specifics { get; set; } = true;

        public bool Images { get; set; } = true;

        public bool Description { get; set; } = true;

        public bool PriceFormat { get; set; } = true;

        public bool Payment { get; set; } = true;

        public bool Shipping { get; set; } = true;

        public bool Return { get; set; } = true;

        public bool Compatibility { get; set; } = true;

        public bool Regulatory { get; set; } = true;

        public bool NoDataReset { get; set; }
    }
}

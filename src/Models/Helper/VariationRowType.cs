using System.Collections.Generic;
using System.Linq;

namespace rensatro.Models.Helper
{
    /// <summary>
    /// One row of the variation grid: one value per variation specific plus its price, quantity,
    /// SKU and product identifier.
    /// </summary>
    public class VariationRowType
    {
        #region Properties

        /// <summary>
        /// Built by InitID from the variation values in specific-name order, e.g. "Color:Red|Size:M".
        /// </summary>
        public string ID { get; set; }

        public string SKU { get; set; }

        public IDictionary<string, string> VariationValues { get; set; } = new Dictionary<string, string>();

        public int Quantity { get; set; }

        public int QuantitySold { get; set; }

        public double Price { get; set; }

        public double OriginalRetailPrice { get; set; }

        public string ProductIdentifierType { get; set; }

        public string ProductIdentifierValue { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets ID from the current values, so rows with the same values in any insertion order get
        /// the same ID.
        /// </summary>
        public void InitID()
        {
            this.ID = string.Join("|", this.VariationValues.OrderBy(x => x.Key).Select(x => x.Key + ":" + x.Value));
        }

        #endregion
    }
}

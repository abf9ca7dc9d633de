using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// A promotional sale of the seller. Nothing reads its content yet, so only the ID and name
    /// are kept.
    /// </summary>
    [Serializable]
    public class PromotionalSaleType
    {
        public long PromotionalSaleID { get; set; }
        public string PromotionalSaleName { get; set; }
    }
}

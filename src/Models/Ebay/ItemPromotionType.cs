/*
 * Extends PromotionDetailsType with DiscountRule entries, an InventoryCriterion and a
 * single-item-only flag.
 */
using System.Collections.Generic;
using System.Windows;

namespace rensatro.Models.Ebay
{
    public class ItemPromotionType : PromotionDetailsType
    {
        public bool ApplyDiscountToSingleItemOnly { get; set; }
        public List<DiscountRule> DiscountRules { get; set; }
        public InventoryCriterion InventoryCriterion { get; set; }
    }
}

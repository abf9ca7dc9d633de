/*
 * Defines a price markdown promotion on top of PromotionDetailsType, along with the discount
 * building blocks that it and ItemPromotionType share. A markdown carries a list of
 * SelectedInventoryDiscount entries, and each entry pairs a DiscountBenefit with an
 * InventoryCriterion that picks the inventory it covers, plus a RuleOrder number. Money is an
 * Amount made of value and currency strings, and percentages are strings too, so parsing is left
 * to callers.
 */
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class ItemPriceMarkdownType : PromotionDetailsType
    {
        public bool ApplyFreeShipping { get; set; }
        public bool BlockPriceIncreaseInItemRevision { get; set; }
        public bool AutoSelectFutureInventory { get; set; }
        public List<SelectedInventoryDiscount> SelectedInventoryDiscounts { get; set; }
    }

    public class DiscountRule
    {
        public DiscountBenefit DiscountBenefit { get; set; }
        public DiscountSpecification DiscountSpecification { get; set; }
        public int RuleOrder { get; set; }
    }

    public class DiscountBenefit
    {
        /// <summary>
        /// The four benefit fields are independent, and nothing here stops more than one from being
        /// set, so readers must check which ones are non-null.
        /// </summary>
        public Amount AmountOffItem { get; set; }
        public Amount AmountOffOrder { get; set; }
        public string PercentageOffItem { get; set; }
        public string PercentageOffOrder { get; set; }
    }

    public class Amount
    {
        public string Value { get; set; }
        public string Currency { get; set; }
    }

    public class DiscountSpecification
    {
        public Amount ForEachAmount { get; set; }
        /// <summary>
        /// Int counts default to 0, so an unset quantity reads the same as zero.
        /// </summary>
        public int ForEachQuantity { get; set; }
        public Amount MinAmount { get; set; }
        public int MinQuantity { get; set; }
        public int NumberOfDiscountedItems { get; set; }
    }

    public class InventoryCriterion
    {
        /// <summary>
        /// Sits beside three separate ways to name inventory, and nothing here ties this type code
        /// to which of them is filled.
        /// </summary>
        public InventoryCriterionTypeCode InventoryCriterionType { get; set; }
        public List<InventoryItem> InventoryItems { get; set; }
        public List<string> ListingIds { get; set; }
        public RuleCriteria RuleCriteria { get; set; }
    }

    public class InventoryItem
    {
        public string InventoryReferenceID { get; set; }
        public InventoryReferenceTypeCode InventoryReferenceType { get; set; }
    }

    public class RuleCriteria
    {
        public List<InventoryItem> ExcludeInventoryItems { get; set; }
        public List<string> ExcludeListingIds { get; set; }
        public List<InventoryItem> MarkupInventoryItems { get; set; }
        public List<string> MarkupListingIds { get; set; }
        public List<SelectionRule> SelectionRules { get; set; }
    }

    public class SelectionRule
    {
        public List<string> Brands { get; set; }
        public List<string> CategoryIds { get; set; }
        public CategoryScopeCode CategoryScope { get; set; }
        public List<string> ListingConditionIds { get; set; }
        public Amount MaxPrice { get; set; }
        public Amount MinPrice { get; set; }
    }

    public class SelectedInventoryDiscount
    {
        public DiscountBenefit DiscountBenefit { get; set; }
        public string DiscountID { get; set; }
        public InventoryCriterion InventoryCriterion { get; set; }
        public int RuleOrder { get; set; }
    }
}

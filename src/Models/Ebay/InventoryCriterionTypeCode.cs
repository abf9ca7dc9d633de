namespace rensatro.Models.Ebay
{
    /// <summary>
    /// How the inventory of a promotion is chosen: all of it, by rule, or by listed items.
    /// </summary>
    public enum InventoryCriterionTypeCode
    {
        INVENTORY_ANY,
        INVENTORY_BY_RULE,
        INVENTORY_BY_VALUE
    }
}

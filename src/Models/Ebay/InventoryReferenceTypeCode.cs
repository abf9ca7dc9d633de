namespace rensatro.Models.Ebay
{
    /// <summary>
    /// Whether an inventory reference names a single item or an item group.
    /// </summary>
    public enum InventoryReferenceTypeCode
    {
        INVENTORY_ITEM,
        INVENTORY_ITEM_GROUP
    }
}

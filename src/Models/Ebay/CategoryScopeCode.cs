namespace rensatro.Models.Ebay
{
    /// <summary>
    /// Whether selection-rule category IDs are eBay categories or store categories.
    /// </summary>
    public enum CategoryScopeCode
    {
        MARKETPLACE,
        STORE
    }
}

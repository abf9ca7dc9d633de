namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// How a promotional sale lowers the price (Trading API names, sent as text).
    /// </summary>
    public enum DiscountCodeType
    {
        Percentage,
        Price
    }
}

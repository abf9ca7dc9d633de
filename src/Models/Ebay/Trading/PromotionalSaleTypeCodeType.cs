namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// The kind of promotional sale (Trading API names, sent as text).
    /// </summary>
    public enum PromotionalSaleTypeCodeType
    {
        PriceDiscountOnly,
        FreeShippingOnly,
        PriceDiscountAndFreeShipping,
        ClearanceSale
    }
}

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// The kind of a seller promotion.
    /// </summary>
    public enum PromotionTypeCode
    {
        CODED_COUPON,
        MARKDOWN_SALE,
        ORDER_DISCOUNT,
        VOLUME_DISCOUNT
    }
}

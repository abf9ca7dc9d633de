namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// The four detailed seller rating areas. ItemAsDescribed is 0.
    /// </summary>
    public enum FeedbackRatingDetailCodeType
    {
        ItemAsDescribed,
        Communication,
        ShippingTime,
        ShippingAndHandlingCharges
    }

}

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// The status of an offer to a buyer.
    /// </summary>
    public enum OfferStatusCode
    {
        ACCEPTED,
        COUNTERED,
        DECLINED,
        EXPIRED,
        PENDING
    }
}

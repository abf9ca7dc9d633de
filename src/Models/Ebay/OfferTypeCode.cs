namespace rensatro.Models.Ebay
{
    /// <summary>
    /// The kind of an offer; only seller-initiated offers exist.
    /// </summary>
    public enum OfferTypeCode
    {
        SELLER_INITIATED_OFFER
    }
}

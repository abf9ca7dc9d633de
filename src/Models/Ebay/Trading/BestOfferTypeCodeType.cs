namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// BuyerBestOffer is 0, so an unset offer type reads as a buyer's offer.
    /// </summary>
    public enum BestOfferTypeCodeType
    {
        BuyerBestOffer,
        BuyerCounterOffer,
        SellerCounterOffer
    }

}

namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Unknown is 0, so an unset listing type reads as Unknown. Chinese is the auction format.
    /// </summary>
    public enum ListingTypeCodeType
    {
        Unknown,
        Chinese,
        Dutch,
        Live,
        Auction,
        AdType,
        StoresFixedPrice,
        PersonalOffer,
        FixedPriceItem,
        Half,
        LeadGeneration,
        Express,
        Shopping
    }

}

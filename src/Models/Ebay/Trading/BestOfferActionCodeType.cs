namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Accept is 0, so an unset action reads as Accept.
    /// </summary>
    public enum BestOfferActionCodeType
    {
        Accept,
        Decline,
        Counter
    }

}

namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Active is 0, so an unset status reads as Active.
    /// </summary>
    public enum ListingStatusCodeType
    {
        Active,
        Ended,
        Completed,
        Custom
    }

}

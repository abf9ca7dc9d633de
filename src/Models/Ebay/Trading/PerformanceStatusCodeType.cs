namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// TopRated is 0, so an unset status reads as TopRated.
    /// </summary>
    public enum PerformanceStatusCodeType
    {
        TopRated,
        AboveStandard,
        Standard,
        BelowStandard
    }

}

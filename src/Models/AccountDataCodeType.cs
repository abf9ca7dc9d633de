namespace rensatro.Models
{
    /// <summary>
    /// The eBay account data the back-end is asked for.
    /// </summary>
    public enum AccountDataCodeType
    {
        GetUser,
        GetStore,
        GetStorePreferences,
        GetSellerDashboard,
        GetFeedbackSummary
    }
}

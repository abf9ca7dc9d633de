namespace rensatro.Models.Ebay
{
    /// <summary>
    /// The current status of a promotion. DRAFT is 0.
    /// </summary>
    public enum PromotionStatusCode
    {
        DRAFT,
        ENDED,
        PAUSED,
        RUNNING,
        SCHEDULED
    }
}

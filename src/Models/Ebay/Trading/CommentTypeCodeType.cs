namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Positive is 0, so an unset comment type reads as Positive.
    /// </summary>
    public enum CommentTypeCodeType
    {
        Positive,
        Negative,
        Neutral,
        Withdrawn,
        IndependentlyWithdrawn
    }

}

namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// ThirtyDays is 0, so an unset period reads as thirty days.
    /// </summary>
    public enum FeedbackSummaryPeriodCodeType
    {
        ThirtyDays,
        FiftyTwoWeeks
    }

}

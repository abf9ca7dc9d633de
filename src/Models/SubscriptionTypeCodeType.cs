namespace rensatro.Models
{
    /// <summary>
    /// NONE is 0: no subscription. Only FREE and SUBSCRIPTION count as having one.
    /// </summary>
    public enum SubscriptionTypeCodeType
    {
        NONE,
        FREE,
        SUBSCRIPTION
    }
}

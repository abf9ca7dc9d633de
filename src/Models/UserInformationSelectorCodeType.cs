namespace rensatro.Models
{
    /// <summary>
    /// The part of the user information that is saved.
    /// </summary>
    public enum UserInformationSelectorCodeType
    {
        RensatroToken,
        SubscriptionStatus,
        NotificationUpdateTime,
        AppStatus
    }
}

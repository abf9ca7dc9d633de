namespace rensatro.Models.Ebay.Account
{
    /// <summary>
    /// What is asked for a business policy: show its details, or open it in the policy manager.
    /// </summary>
    public enum ActionCodeType
    {
        Details,
        Manage
    }
}

namespace rensatro.Models
{
    /// <summary>
    /// Whose folder data is meant: the shared row (0, the default) or the current eBay account.
    /// </summary>
    public enum AccountCodyType
    {
        Shared,
        Account
    }
}

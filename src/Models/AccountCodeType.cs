namespace rensatro.Models
{
    /// <summary>
    /// Whose folder data is meant: the default value reads the shared row (0), any other the
    /// current eBay account's (ManageClientData.GetFolderData/SetFolderData).
    /// </summary>
    public enum AccountCodeType
    {
        CurrentAccount = 1
    }
}

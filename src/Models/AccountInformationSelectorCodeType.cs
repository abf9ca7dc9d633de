namespace rensatro.Models
{
    /// <summary>
    /// The part of the account information that is saved. All saves every part.
    /// </summary>
    public enum AccountInformationSelectorCodeType
    {
        All,
        AccountData,
        AccountSettings,
        EbayUserToken
    }
}

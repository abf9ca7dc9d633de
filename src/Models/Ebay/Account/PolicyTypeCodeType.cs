namespace rensatro.Models.Ebay.Account
{
    /// <summary>
    /// The kind of business policy an event refers to.
    /// </summary>
    public enum PolicyTypeCodeType
    {
        FULFILLMENT,
        RETURN
    }
}

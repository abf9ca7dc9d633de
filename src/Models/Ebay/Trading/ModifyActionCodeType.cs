namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// What a call does with the given entry (Trading API names, sent as text).
    /// </summary>
    public enum ModifyActionCodeType
    {
        Add,
        Delete,
        Update
    }
}

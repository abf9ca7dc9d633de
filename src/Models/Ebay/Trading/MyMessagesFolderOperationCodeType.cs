namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// What is done with a My Messages folder (Trading API names, sent as text).
    /// </summary>
    public enum MyMessagesFolderOperationCodeType
    {
        Display,
        Rename,
        Remove
    }
}

namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Disabled is 0, so an unset value reads as Disabled. The type name keeps the spelling its
    /// users have.
    /// </summary>
    public enum ProductIdentiferEnabledCodeType
    {
        Disabled,
        Enabled,
        Required
    }

}

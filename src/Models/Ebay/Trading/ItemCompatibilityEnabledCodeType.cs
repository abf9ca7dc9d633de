namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Disabled is 0, so an unset value reads as Disabled.
    /// </summary>
    public enum ItemCompatibilityEnabledCodeType
    {
        Disabled,
        ByApplication,
        BySpecification
    }

}

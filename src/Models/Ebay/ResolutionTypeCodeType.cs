namespace rensatro.Models.Ebay
{
    /// <summary>
    /// The kind of a buyer case. EBP_INR is 0.
    /// </summary>
    public enum ResolutionTypeCodeType
    {
        EBP_INR,
        EBP_SNAD,
        INR,
        SNAD,
        UPI,
        CANCEL_TRANSACTION,
        RETURN
    }
}

namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// None is 0, so an unset pricing treatment reads as None.
    /// </summary>
    public enum PricingTreatmentCodeType
    {
        None,
        STP,
        MAP,
        MFO
    }

}

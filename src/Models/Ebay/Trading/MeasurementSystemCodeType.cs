namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// English is 0, so an unset measurement system reads as English.
    /// </summary>
    public enum MeasurementSystemCodeType
    {
        English,
        Metric
    }

}

namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Only the carriers named at the start of eBay's documented list, in that order, so the
    /// numbers are not eBay's.
    /// </summary>
    public enum ShippingCarrierCodeType
    {
        UPS,
        USPS,
        DeutschePost,
        DHL,
        Hermes,
        iLoxx,
        Other,
        ColiposteDomestic,
        ColiposteInternational,
        Chronopost,
        Correos,
        Seur
    }

}

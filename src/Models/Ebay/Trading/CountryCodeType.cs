namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Only the countries of the eBay sites in SiteCodeType, in eBay's documented order, so the
    /// numbers are not eBay's.
    /// </summary>
    public enum CountryCodeType
    {
        AU,
        AT,
        BE,
        CA,
        CN,
        FR,
        DE,
        HK,
        IN,
        IE,
        IT,
        MY,
        NL,
        PH,
        PL,
        RU,
        SG,
        ES,
        SE,
        CH,
        TW,
        GB,
        US
    }

}

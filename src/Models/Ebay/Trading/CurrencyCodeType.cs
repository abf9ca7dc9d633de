namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Only the currencies of the eBay sites in SiteCodeType, in eBay's documented order, so the
    /// numbers are not eBay's.
    /// </summary>
    public enum CurrencyCodeType
    {
        AUD,
        INR,
        CAD,
        CNY,
        HKD,
        CHF,
        MYR,
        EUR,
        PHP,
        PLN,
        USD,
        RUB,
        SGD,
        SEK,
        TWD,
        GBP
    }

}

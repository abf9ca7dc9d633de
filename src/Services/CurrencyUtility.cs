/*
 * Maps an eBay site to the currency its listings are priced in. A single switch returns a fixed
 * code for each site, lets several sites share one case, and sends any site without a case of its
 * own to EUR.
 */
using rensatro.Models.Ebay.Trading;

namespace rensatro.Services
{
    /// <summary>
    /// The currency each eBay site lists in.
    /// </summary>
    public static class CurrencyUtility
    {
        #region Methods

        /// <summary>
        /// Returns the listing currency of the site, e.g. EUR for Germany, CHF for Switzerland.
        /// </summary>
        public static CurrencyCodeType GetDefaultCurrencyCodeType(SiteCodeType site)
        {
            // Each case returns at once. A site value named nowhere in this switch is priced in
            // EUR, so a site that lists in another currency needs its own case here.
            switch (site)
            {
                // Stacked labels share one result, so the US site and eBayMotors both list in USD.
                case SiteCodeType.US:
                case SiteCodeType.eBayMotors:
                    return CurrencyCodeType.USD;
                // Both Canadian sites, English and French, list in CAD.
                case SiteCodeType.Canada:
                case SiteCodeType.CanadaFrench:
                    return CurrencyCodeType.CAD;
                case SiteCodeType.UK:
                    return CurrencyCodeType.GBP;
                case SiteCodeType.Australia:
                    return CurrencyCodeType.AUD;
                case SiteCodeType.Switzerland:
                    return CurrencyCodeType.CHF;
                case SiteCodeType.Taiwan:
                    return CurrencyCodeType.TWD;
                case SiteCodeType.HongKong:
                    return CurrencyCodeType.HKD;
                case SiteCodeType.Singapore:
                    return CurrencyCodeType.SGD;
                case SiteCodeType.India:
                    return CurrencyCodeType.INR;
                case SiteCodeType.China:
                    return CurrencyCodeType.CNY;
                case SiteCodeType.Malaysia:
                    return CurrencyCodeType.MYR;
                case SiteCodeType.Philippines:
                    return CurrencyCodeType.PHP;
                case SiteCodeType.Poland:
                    return CurrencyCodeType.PLN;
                case SiteCodeType.Sweden:
                    return CurrencyCodeType.SEK;
                case SiteCodeType.Russia:
                    return CurrencyCodeType.RUB;
                // Besides the euro sites, this branch also catches every site value that has no
                // case above.
                default:
                    // Austria, Belgium (both), France, Germany, Italy, Netherlands, Spain, Ireland
                    return CurrencyCodeType.EUR;
            }
        }

        #endregion
    }
}

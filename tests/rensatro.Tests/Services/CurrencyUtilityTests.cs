using rensatro.Models.Ebay.Trading;
using rensatro.Services;
using Xunit;

namespace rensatro.Tests.Services
{
    /// <summary>
    /// Creating a listing: every price of the item is sent in the currency of the chosen eBay site.
    /// </summary>
    public class CurrencyUtilityTests
    {
        [Fact]
        public void ListingCurrencyFollowsTheSite()
        {
            Assert.Equal(CurrencyCodeType.EUR, CurrencyUtility.GetDefaultCurrencyCodeType(SiteCodeType.Germany));
            Assert.Equal(CurrencyCodeType.GBP, CurrencyUtility.GetDefaultCurrencyCodeType(SiteCodeType.UK));
            Assert.Equal(CurrencyCodeType.CHF, CurrencyUtility.GetDefaultCurrencyCodeType(SiteCodeType.Switzerland));
        }
    }
}

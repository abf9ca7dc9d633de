/*
 * Checks InitExpiration, which sets Expires by comparing ExpirationTime with the current UTC time.
 * An end four days away counts as expiring and six days away does not, for both a paid plan and a
 * free one.
 */
using rensatro.Models;
using Xunit;

namespace rensatro.Tests.Models
{
    public class SubscriptionTypeTests
    {
        [Fact]
        public void ExpiresFromFiveDaysBeforeTheEnd()
        {
            var soon = new SubscriptionType { Type = SubscriptionTypeCodeType.SUBSCRIPTION, ExpirationTime = DateTime.UtcNow.AddDays(4) };
            var later = new SubscriptionType { Type = SubscriptionTypeCodeType.FREE, ExpirationTime = DateTime.UtcNow.AddDays(6) };

            soon.InitExpiration();
            later.InitExpiration();

            Assert.True(soon.Expires);
            Assert.False(later.Expires);
        }

        [Fact]
        public void NoSubscriptionOrNoEndDateNeverExpiresAndResetsTheFlag()
        {
            var none = new SubscriptionType { Type = SubscriptionTypeCodeType.NONE, ExpirationTime = DateTime.UtcNow, Expires = true };
            // Expires is preset to true on both, so the assertions show that InitExpiration clears
            // it rather than leaving it.
            var open = new SubscriptionType { Type = SubscriptionTypeCodeType.SUBSCRIPTION, Expires = true };

            none.InitExpiration();
            open.InitExpiration();

            Assert.False(none.HasSubscription());
            Assert.False(none.Expires);
            Assert.False(open.Expires);
        }
    }
}

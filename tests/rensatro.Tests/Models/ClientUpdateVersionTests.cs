/*
 * Checks that CleanVersion rewrites Version in place: surrounding blanks and a leading v are
 * dropped, a zero fourth part is cut while a nonzero one stays, and a null Version stays null.
 */
using rensatro.Models;
using Xunit;

namespace rensatro.Tests.Models
{
    public class ClientUpdateVersionTests
    {
        [Theory]
        [InlineData(" v1.4.2.0 ", "1.4.2")]
        [InlineData("1.4.2.3", "1.4.2.3")]
        public void CleanVersion_ShowsVersionAsTheProgramDoes(string offered, string shown)
        {
            var update = new ClientUpdateType { Version = offered };

            update.CleanVersion();

            Assert.Equal(shown, update.Version);
        }

        [Fact]
        public void CleanVersion_KeepsMissingVersion()
        {
            var update = new ClientUpdateType();

            update.CleanVersion();

            Assert.Null(update.Version);
        }
    }
}

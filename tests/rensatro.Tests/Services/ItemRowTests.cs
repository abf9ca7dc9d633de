using rensatro.Models;
using rensatro.Services;
using rensatro.Tests.Services.Http;
using Xunit;

namespace rensatro.Tests.Services
{
    /// <summary>
    /// The grid row of an item, as the item lists show it (ItemService.ToRow, reached through the
    /// reload of a sync item; the local store goes through Caching, which the test host cannot load).
    /// </summary>
    [Collection("Backend")]
    public class ItemRowTests
    {
        [Fact]
        public async Task RowShowsListingTimesProductIdentifierAndVariations()
        {
            using var backend = new LoopbackBackend().Reply("").Reply("{\"ItemID\":\"sync-7\",\"ItemStatus\":\"SyncQueue\",\"EbayItemType\":{\"Title\":\"Lamp\"," +
                "\"ListingDetails\":{\"StartTime\":\"2026-03-01T10:00:00Z\",\"EndTime\":\"2026-03-31T10:00:00Z\"}," +
                "\"ProductListingDetails\":{\"EAN\":\" \",\"UPC\":\"012345678905\"},\"Variations\":{\"Variation\":[{\"SKU\":\"a\"},{\"SKU\":\"b\"}]}}}");

            await ItemService.PatchSyncItem("sync-7", new List<KeyValueType>(), true);
            ItemRowType row = ItemService.GetRow("sync-7");

            Assert.Equal(new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc), row.StartTime.ToUniversalTime());
            Assert.Equal(new DateTime(2026, 3, 31, 10, 0, 0, DateTimeKind.Utc), row.EndTime.ToUniversalTime());
            Assert.Equal("UPC", row.ProductIdentificationType);
            Assert.Equal("012345678905", row.ProductIdentificationValue);
            Assert.Equal(2, row.VariationStatus);
        }
    }
}

using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Services.Http.Ebay.Request;
using Xunit;
using static rensatro.Tests.Services.Http.LoopbackBackend;

namespace rensatro.Tests.Services.Http
{
    /// <summary>
    /// The eBay calls behind two main window jobs: the feedback sync (GetFeedback) and the upload
    /// of a queue item (AddItem); AddOrder (combining orders) is in EbayRequestTests. Storing
    /// their results goes through Caching, which the test host cannot load.
    /// </summary>
    [Collection("Backend")]
    public class MainWindowRequestTests
    {
        [Fact]
        public async Task FeedbackSyncReadsTheEntriesAndAnEmptyReplyAsNone()
        {
            using var backend = new LoopbackBackend().Reply("[{\"FeedbackID\":\"F-1\",\"CommentText\":\"Fast delivery\"}]").Reply("");

            var found = await new GetFeedbackRequest(Context()).Execute();
            var sent = backend.Last;
            var none = await new GetFeedbackRequest(Context()).Execute();

            sent.AssertEbayCall("trading", "GetFeedback");
            Assert.Equal("Fast delivery", found.FeedbackDetailArray.Single().CommentText);
            Assert.Empty(none.FeedbackDetailArray);
        }

        [Fact]
        public async Task UploadedItemGetsItsEbayIdAndKeepsItsQueueId()
        {
            using var backend = new LoopbackBackend().Reply("{\"ItemID\":\"110\",\"StartTime\":\"2026-03-01T10:00:00Z\",\"EndTime\":\"2026-03-31T10:00:00Z\"}");
            var item = new RensatroItemType(new ItemType { Title = "Desk lamp" }, ItemStatusCodeType.Queue) { ItemID = "local-1" };

            await new AddItemRequest(Context()).Execute(item);

            backend.Last.AssertEbayCall("trading", "AddItem");
            Assert.Equal("Desk lamp", (string)backend.Last.Content["EbayItemType"]["Title"]);
            Assert.Equal("local-1", item.ItemID);
            Assert.Equal("110", item.EbayItemType.ItemID);
            Assert.Equal(new DateTime(2026, 3, 31, 10, 0, 0, DateTimeKind.Utc), item.EbayItemType.ListingDetails.EndTime.ToUniversalTime());
        }
    }
}

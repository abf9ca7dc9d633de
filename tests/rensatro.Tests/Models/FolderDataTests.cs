using rensatro.Models;
using Xunit;

namespace rensatro.Tests.Models
{
    public class FolderDataTests
    {
        [Fact]
        public void AddedItemsAreListedOncePerFolder()
        {
            var folderData = new FolderData();

            folderData.AddItems(1, new[] { "a", "b" });
            folderData.AddItems(1, new[] { "b", "c", "c" });
            folderData.AddItems(2, new[] { "a" });

            Assert.Equal(new[] { "a", "b", "c" }, folderData.GetItemIDs(1));
            Assert.Equal(new[] { "a" }, folderData.GetItemIDs(2));
            Assert.Empty(folderData.GetItemIDs(3));
        }
    }
}

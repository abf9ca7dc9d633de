/*
 * Checks that ItemUploadHandler.SendItem picks the eBay trading call from the item's action,
 * whether it has variations and the check-only flag. It sends one item to a loopback back-end and
 * reads the CallName of the recorded request.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Services;
using Xunit;

namespace rensatro.Tests.Services.Http
{
    [Collection("Backend")]
    public class ItemSendTests
    {
        /// <summary>
        /// The cases show the rule the test expects. Add with variations uses the FixedPrice call,
        /// and checkOnly adds a Verify prefix, as with Relist.
        /// </summary>
        [Theory]
        [InlineData("Add", true, true, "VerifyAddFixedPriceItem")]
        [InlineData("Add", true, false, "AddFixedPriceItem")]
        [InlineData("Add", false, false, "AddItem")]
        [InlineData("Revise", true, false, "ReviseItem")]
        [InlineData("Relist", false, true, "VerifyRelistItem")]
        public async Task TheSendStepChoosesTheCallByActionAndVariations(string action, bool variations, bool checkOnly, string callName)
        {
            using var backend = new LoopbackBackend().Reply("{}");
            var ebayItem = new ItemType { Title = "Shirt" };
            if (variations)
            {
                // One variation is enough to count as having variations.
                ebayItem.Variations = new VariationsType { Variation = new List<VariationType> { new VariationType { SKU = "red-m" } } };
            }

            await ItemUploadHandler.SendItem(new RensatroItemType(ebayItem) { Action = Enum.Parse<ItemActionCodeType>(action) }, checkOnly);

            Assert.Equal("POST /v2/ebay/api/trading", backend.Last.Method + " " + backend.Last.Path);
            Assert.Equal(callName, (string)backend.Last.Json["CallName"]);
        }
    }
}

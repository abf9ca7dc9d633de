using Newtonsoft.Json.Linq;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Services.Http.Ebay.Request;
using Xunit;
using static rensatro.Tests.Services.Http.LoopbackBackend;

namespace rensatro.Tests.Services.Http
{
    [Collection("Backend")]
    public class EbayRequestTests
    {
        [Fact]
        public async Task ListingsEndItemsSendsTheIdsAndReadsTheResults()
        {
            using var backend = new LoopbackBackend().Reply("{\"EndItemResponseContainer\":[{\"CorrelationID\":\"110\"}]}");

            var response = await new EndItemsRequest(Context()).Execute(new List<string> { "110", "111" }, "NotAvailable");

            backend.Last.AssertEbayCall("trading", "EndItems");
            Assert.Equal(new[] { "110", "111" }, backend.Last.Content["itemIds"].ToObject<string[]>());
            Assert.Equal("NotAvailable", (string)backend.Last.Content["endingReason"]);
            Assert.Equal("110", response.EndItemResponseContainer.Single().CorrelationID);
            Assert.Equal("NotAvailable", response.EndingReason);
        }

        [Fact]
        public async Task OrdersGetOrdersReadsTheFirstOrderAndAnEmptyReplyAsNoOrder()
        {
            using var backend = new LoopbackBackend().Reply("[{\"OrderID\":\"12-34\"}]").Reply("");

            var found = await new GetOrdersRequest(Context()).Execute("12-34");
            var sent = backend.Last;
            var missing = await new GetOrdersRequest(Context()).Execute("56-78");

            sent.AssertEbayCall("trading", "GetOrders");
            Assert.Equal("12-34", (string)sent.Content["orderId"]);
            Assert.True(found.OrderExists);
            Assert.Equal("12-34", found.Order.OrderID);
            Assert.False(missing.OrderExists);
            Assert.Null(missing.Order);
        }

        [Fact]
        public async Task BestOffersRespondSendsTheAnswerAndReadsTheOffers()
        {
            using var backend = new LoopbackBackend().Reply("{\"RespondToBestOffer\":[{\"BestOfferID\":\"5\",\"CallStatus\":\"Success\"}]}");

            var response = await new RespondToBestOfferRequest(Context()).Execute(new RespondToBestOfferType(BestOfferActionCodeType.Decline, "5", "110"));

            backend.Last.AssertEbayCall("trading", "RespondToBestOffer");
            Assert.Equal("110", (string)backend.Last.Content["ItemID"]);
            Assert.Equal("5", (string)backend.Last.Content["BestOfferID"][0]);
            Assert.Equal((int)BestOfferActionCodeType.Decline, (int)backend.Last.Content["Action"]);
            Assert.Equal("Success", response.RespondToBestOffer.Single().CallStatus);
        }

        [Fact]
        public async Task StoreGetStoreReadsTheStore()
        {
            using var backend = new LoopbackBackend().Reply("{\"Store\":{\"Name\":\"Corner Shop\"}}");

            var response = await new GetStoreRequest(Context()).Execute();

            backend.Last.AssertEbayCall("trading", "GetStore");
            Assert.Equal(JTokenType.Null, backend.Last.Content.Type);
            Assert.Equal("Corner Shop", response.Store.Name);
        }

        [Fact]
        public async Task PoliciesOptedInProgramsFindSellingPolicyManagement()
        {
            using var backend = new LoopbackBackend()
                .Reply("{\"programs\":[{\"programType\":\"OUT_OF_STOCK_CONTROL\"},{\"programType\":\"SELLING_POLICY_MANAGEMENT\"}]}")
                .Reply("");

            var optedIn = await new GetOptedInProgramsRequest(Context()).Execute();
            var empty = await new GetOptedInProgramsRequest(Context()).Execute();

            backend.Last.AssertEbayCall("account", "GetOptedInPrograms");
            Assert.True(optedIn.UseBusinessPolicies);
            Assert.False(empty.UseBusinessPolicies);
        }

        [Fact]
        public async Task CatalogSearchSendsTheLimitAndOneFilter()
        {
            using var backend = new LoopbackBackend().Reply("[{\"epid\":\"2310\",\"brand\":\"Acme\"}]");

            var response = await new SearchRequest(Context()).Execute("4006381333931", CatalogSearchCodeType.GTIN);

            backend.Last.AssertEbayCall("catalog", "Search");
            Assert.Equal("10", (string)backend.Last.Content["limit"]);
            Assert.Equal("4006381333931", (string)backend.Last.Content["gtin"]);
            Assert.Equal("2310", response.Products.Single().EPID);
        }

        [Fact]
        public async Task TaxonomySuggestionsAndAspectsReadTheTaxonomyReplies()
        {
            using var backend = new LoopbackBackend()
                .Reply("{\"categorySuggestions\":[{\"category\":{\"categoryId\":\"9355\",\"categoryName\":\"Phones\"},\"categoryTreeNodeAncestors\":[{\"categoryName\":\"Electronics\"}]}]}")
                .Reply("{\"aspects\":[{\"localizedAspectName\":\"Brand\"}]}");

            var suggestions = await new GetCategorySuggestionsRequest(Context()).Execute("phone");
            var suggestionCall = backend.Last;
            var aspects = await new GetItemAspectsForCategoryRequest(Context()).Execute("9355");

            suggestionCall.AssertEbayCall("taxonomy", "GetCategorySuggestions");
            Assert.Equal("phone", (string)suggestionCall.Content["q"]);
            Assert.Equal("9355", suggestions.CategorySuggestions.Single().Category.CategoryID);
            Assert.Equal("Electronics", suggestions.CategorySuggestions.Single().CategoryTreeNodeAncestors.Single().CategoryName);
            backend.Last.AssertEbayCall("taxonomy", "GetItemAspectsForCategory");
            Assert.Equal("9355", (string)backend.Last.Content["categoryId"]);
            Assert.Equal("Brand", aspects.Aspects.Single().LocalizedAspectName);
        }

        [Fact]
        public async Task MarketingAndNegotiationReadCampaignsAndEligibleItems()
        {
            using var backend = new LoopbackBackend()
                .Reply("[{\"campaignId\":\"c1\",\"campaignName\":\"Spring\",\"fundingStrategy\":{\"bidPercentage\":\"5.0\"}}]")
                .Reply("[{\"listingId\":\"110\"}]");

            var campaigns = await new GetCampaignsRequest(Context()).Execute();
            var campaignCall = backend.Last;
            var eligible = await new FindEligibleItemsRequest(Context()).Execute();

            campaignCall.AssertEbayCall("marketing", "GetCampaigns");
            Assert.Equal("5.0", campaigns.Campaigns.Single().FundingStrategy.BidPercentage);
            backend.Last.AssertEbayCall("negotiation", "FindEligibleItems");
            Assert.Equal("110", eligible.EligibleItems.Single().ListingId);
        }

        [Fact]
        public async Task MediaAndMetadataUploadADocumentAndReadConditionPolicies()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "%PDF-1.4 sheet");
            using var backend = new LoopbackBackend()
                .Reply("{\"documentId\":\"D1\"}")
                .Reply("{\"itemConditionPolicies\":[{\"categoryId\":\"9355\"}]}");

            var uploaded = await new UploadDocumentRequest(Context()).Execute("D1", path);
            var upload = backend.Last;
            var policies = await new ItemConditionPoliciesRequest(Context()).Execute("9355");
            File.Delete(path);

            Assert.Equal("POST /v2/ebay/api/media/document/D1/upload", upload.Method + " " + upload.Path);
            Assert.StartsWith("multipart/form-data", upload.ContentType);
            Assert.Contains("name=document", upload.Text);
            Assert.Contains("%PDF-1.4 sheet", upload.Text);
            Assert.Equal("D1", uploaded.Document.DocumentID);
            backend.Last.AssertEbayCall("metadata", "ItemConditionPolicies");
            Assert.Equal("9355", (string)backend.Last.Content["categoryId"]);
            Assert.Equal("9355", policies.ItemConditionPolicies.Single().CategoryId);
        }
    }
}

/*
 * Checks that each eBay request class sends its call with the expected content and reads the reply
 * into its response. Most calls are checked with AssertEbayCall by API group (such as trading,
 * catalog or taxonomy) and by call name; policy, profile and media calls are checked by HTTP
 * method and path instead. Every request is built with Context() from LoopbackBackend, and replies
 * are queued in the order the calls are made. One test queues nothing, to show how each request
 * reads an empty answer.
 */
using Newtonsoft.Json.Linq;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Exceptions;
using rensatro.Services.Http.Ebay.Request;
using Xunit;
using static rensatro.Tests.Services.Http.LoopbackBackend;

namespace rensatro.Tests.Services.Http
{
    /// <summary>
    /// Shares the Backend collection with BackendClientTests, so the tests of the two classes never
    /// run at the same time.
    /// </summary>
    [Collection("Backend")]
    public class EbayRequestTests
    {
        [Fact]
        public async Task ListingsVerifyReviseRelistAndEndGoAsTradingCalls()
        {
            // Verify returns the new item ID and listing times, revise gets an empty reply, relist
            // returns ID 120, and end items returns one container per ID.
            using var backend = new LoopbackBackend()
                .Reply("{\"ItemID\":\"110\",\"StartTime\":\"2026-12-01T10:00:00Z\",\"EndTime\":\"2026-12-31T10:00:00Z\"}")
                .Reply("")
                .Reply("{\"ItemID\":\"120\"}")
                .Reply("{\"EndItemResponseContainer\":[{\"CorrelationID\":\"120\"}]}");
            // The same item is passed to every call, so what verify writes into it, ItemID 110, is
            // what relist later sends.
            var item = new RensatroItemType(new ItemType { Title = "Brake disc" });

            await new VerifyAddItemRequest(Context()).Execute(item);
            var verifyCall = backend.Last;
            // The field list is sent as deletedFields, and the test expects verifyOnly to be false
            // for the false passed here.
            await new ReviseItemRequest(Context()).Execute(item, new List<string> { "Item.SubTitle" }, false);
            var reviseCall = backend.Last;
            var relisted = await new RelistItemRequest(Context()).Execute(item, null);
            var relistCall = backend.Last;
            var ended = await new EndItemsRequest(Context()).Execute(new List<string> { "120" }, "NotAvailable");

            verifyCall.AssertEbayCall("trading", "VerifyAddItem");
            // Verify sends the item's eBay data under EbayItemType.
            Assert.Equal("Brake disc", (string)verifyCall.Content["EbayItemType"]["Title"]);
            Assert.Equal("110", item.ItemID);
            // The end time is compared in UTC so the local time zone cannot shift it to another
            // day.
            Assert.Equal(31, item.EbayItemType.ListingDetails.EndTime.ToUniversalTime().Day);
            reviseCall.AssertEbayCall("trading", "ReviseItem");
            Assert.False((bool)reviseCall.Content["verifyOnly"]);
            Assert.Equal("Item.SubTitle", (string)reviseCall.Content["deletedFields"][0]);
            relistCall.AssertEbayCall("trading", "RelistItem");
            Assert.Equal("110", (string)relistCall.Content["item"]["ItemID"]);
            Assert.Equal("120", relisted.ItemID);
            backend.Last.AssertEbayCall("trading", "EndItems");
            Assert.Equal("120", (string)backend.Last.Content["itemIds"][0]);
            Assert.Equal("120", ended.EndItemResponseContainer.Single().CorrelationID);
        }

        [Fact]
        public async Task OrdersAddCompleteAndGetSendTheOrderCalls()
        {
            using var backend = new LoopbackBackend()
                .Reply("{\"OrderID\":\"12-34\"}")
                .Reply("")
                .Reply("[{\"OrderID\":\"12-34\"}]");

            var added = await new AddOrderRequest(Context()).Execute(new OrderType { BuyerUserID = "buyer1" });
            var addCall = backend.Last;
            // Only Paid is set, so shipped is left out of the body, and the empty reply still
            // gives Success.
            var completed = await new CompleteSaleRequest(Context()) { Paid = true }.Execute("12-34");
            var completeCall = backend.Last;
            var found = await new GetOrdersRequest(Context()).Execute("12-34");

            addCall.AssertEbayCall("trading", "AddOrder");
            // AddOrder sends the order's own fields at the top level of the content, as
            // BuyerUserID shows.
            Assert.Equal("buyer1", (string)addCall.Content["BuyerUserID"]);
            Assert.Equal("12-34", added.OrderID);
            completeCall.AssertEbayCall("trading", "CompleteSale");
            Assert.True((bool)completeCall.Content["paid"]);
            Assert.Null(completeCall.Content["shipped"]);
            Assert.True(completed.Success);
            backend.Last.AssertEbayCall("trading", "GetOrders");
            Assert.Equal("12-34", (string)backend.Last.Content["orderId"]);
            // OrderExists reflects whether the reply held an order: it is true here and false for
            // the empty reply in EmptyRepliesGiveEmptyResponses.
            Assert.True(found.OrderExists);
        }

        [Fact]
        public async Task BestOffersRespondAndMemberMessagesAskTheBuyer()
        {
            // Only the best-offer call has a reply queued; the member message call gets none and
            // still reports Success.
            using var backend = new LoopbackBackend().Reply("{\"RespondToBestOffer\":[{\"BestOfferID\":\"5\",\"CallStatus\":\"Success\"}]}");

            // The action is sent as its enum number, and the offer ID as the first entry of a
            // BestOfferID array.
            var response = await new RespondToBestOfferRequest(Context()).Execute(new RespondToBestOfferType(BestOfferActionCodeType.Decline, "5", "110"));
            var respondCall = backend.Last;
            var asked = await new AddMemberMessageAAQToPartnerRequest(Context()).Execute("110", "buyer1", "Shipping", "Which address?");

            respondCall.AssertEbayCall("trading", "RespondToBestOffer");
            Assert.Equal("110", (string)respondCall.Content["ItemID"]);
            Assert.Equal("5", (string)respondCall.Content["BestOfferID"][0]);
            Assert.Equal((int)BestOfferActionCodeType.Decline, (int)respondCall.Content["Action"]);
            Assert.Equal("Success", response.RespondToBestOffer.Single().CallStatus);
            backend.Last.AssertEbayCall("trading", "AddMemberMessageAAQToPartner");
            Assert.Equal("buyer1", (string)backend.Last.Content["recipientId"]);
            Assert.Equal("Which address?", (string)backend.Last.Content["body"]);
            Assert.True(asked.Success);
        }

        [Fact]
        public async Task StoreGetStoreReadsTheStore()
        {
            using var backend = new LoopbackBackend().Reply("{\"Store\":{\"Name\":\"Corner Shop\"}}");

            var response = await new GetStoreRequest(Context()).Execute();

            backend.Last.AssertEbayCall("trading", "GetStore");
            // GetStore sends no content, so the recorded body is a JSON null.
            Assert.Equal(JTokenType.Null, backend.Last.Content.Type);
            Assert.Equal("Corner Shop", response.Store.Name);
        }

        [Fact]
        public async Task StoreCategoriesAndVacationSendOnlyWhatIsSet()
        {
            using var backend = new LoopbackBackend().Reply("").Reply("");

            // Only what is set is sent: the parent category 3 appears, and the unset item
            // destination category does not.
            var added = await new SetStoreCategoriesRequest(Context()) { DestinationParentCategoryID = 3 }
                .Execute(StoreCategoryUpdateActionCodeType.Add, new StoreCustomCategoryType { Name = "Shoes" });
            var categoryCall = backend.Last;
            await new SetStorePreferencesRequest(Context()) { OnVacation = true }.Execute();

            categoryCall.AssertEbayCall("trading", "SetStoreCategories");
            Assert.Equal("Add", (string)categoryCall.Content["action"]);
            Assert.Equal(3, (long)categoryCall.Content["destinationParentCategoryId"]);
            Assert.Null(categoryCall.Content["itemDestinationCategoryId"]);
            Assert.True(added.Success);
            backend.Last.AssertEbayCall("trading", "SetStorePreferences");
            // Comparing the whole compact JSON shows that onVacation is the only field sent.
            Assert.Equal("{\"onVacation\":true}", backend.Last.Content.ToString(Newtonsoft.Json.Formatting.None));
        }

        [Fact]
        public async Task PoliciesFromTheBackEndAndOptedInProgramsFromTheAccountApi()
        {
            // Fulfillment policies come from the back end's own policies route, and opted-in
            // programs come through the account API. The third, empty reply answers the second
            // GetOptedInPrograms call.
            using var backend = new LoopbackBackend()
                .Reply("[{\"fulfillmentPolicyId\":\"F1\",\"name\":\"Parcel\"}]")
                .Reply("{\"programs\":[{\"programType\":\"OUT_OF_STOCK_CONTROL\"},{\"programType\":\"SELLING_POLICY_MANAGEMENT\"}]}")
                .Reply("");

            var policies = await new GetFulfillmentPoliciesRequest(Context()).Execute();
            var policiesCall = backend.Last;
            var optedIn = await new GetOptedInProgramsRequest(Context()).Execute();
            var empty = await new GetOptedInProgramsRequest(Context()).Execute();

            Assert.Equal("GET /v2/ebay/policies?type=FULFILLMENT&site=77", policiesCall.Method + " " + policiesCall.Path);
            Assert.Equal("F1", policies.FulfillmentPolicies.Single().FulfillmentPolicyID);
            backend.Last.AssertEbayCall("account", "GetOptedInPrograms");
            Assert.True(optedIn.UseBusinessPolicies);
            // A reply listing programs gives UseBusinessPolicies true, and an empty reply gives
            // false.
            Assert.False(empty.UseBusinessPolicies);
        }

        [Fact]
        public async Task EmptyRepliesGiveEmptyResponses()
        {
            // Nothing is queued, so every call gets an empty answer and must still return a usable
            // response.
            using var backend = new LoopbackBackend();

            var rates = await new GetRateTableRequest(Context()).Execute();
            var preferences = await new GetStorePreferencesRequest(Context()).Execute();
            var order = await new GetOrdersRequest(Context()).Execute("12-34");
            var message = await new GetMyMessagesRequest(Context()).Execute("m1");
            // With BusinessPolicies set, profile changes go to the businesspolicies API; the last
            // call, a create, sends AddShippingProfile.
            var payment = await new ManagePaymentProfileRequest(Context()) { BusinessPolicies = true }.Execute(new PaymentInfo(), CRUDCodeType.Create);
            var returns = await new ManageReturnPolicyProfileRequest(Context()) { BusinessPolicies = true }.Execute(new ReturnPolicyInfo(), null, CRUDCodeType.Create);
            var shipping = await new ManageShippingProfileRequest(Context()) { BusinessPolicies = true }.Execute(new ShippingPolicyInfo(), CRUDCodeType.Create);

            Assert.False(rates.DomesticRateTable || rates.InternationalRateTable);
            // Store preferences come back as an object rather than null, even for an empty reply.
            Assert.NotNull(preferences.StorePreferences);
            Assert.False(order.OrderExists);
            Assert.False(message.MessageExists);
            backend.Last.AssertEbayCall("businesspolicies", "AddShippingProfile");
            Assert.True(payment.Success && returns.Success && shipping.Success);
        }

        [Fact]
        public async Task PolicyChangesWithoutBusinessPoliciesGoToTheBackEnd()
        {
            using var backend = new LoopbackBackend().Reply("{\"returnPolicyId\":\"42\",\"name\":\"30 days\"}").Reply("");

            // Without business policies, a return policy update is a PUT with the policy ID in the
            // path, and removing a profile is a DELETE.
            var updated = await new UpdateReturnPolicyRequest(Context()).Execute(new rensatro.Models.Ebay.Account.ReturnPolicyType { ReturnPolicyID = "42", Name = "30 days" });
            var updateCall = backend.Last;
            await new RemoveProfileRequest(Context()).Execute(42);

            Assert.Equal("PUT /v2/ebay/policies/42?type=RETURN&site=77", updateCall.Method + " " + updateCall.Path);
            // The body is expected to carry EBAY_DE, although the policy object given sets only
            // its ID and name.
            Assert.Contains("EBAY_DE", updateCall.Text);
            Assert.Equal("30 days", updated.ReturnPolicy.Name);
            Assert.Equal("DELETE /v2/ebay/profiles/42", backend.Last.Method + " " + backend.Last.Path);
        }

        [Fact]
        public async Task CatalogSearchSendsTheFilterOfItsTypeAndRefusesAnUnknownType()
        {
            using var backend = new LoopbackBackend().Reply("[{\"epid\":\"2310\",\"title\":\"Acme phone\"}]");

            // A GTIN search puts the code in the gtin field with a limit of 10, and the products
            // found are marked as not having their details loaded.
            var found = await new SearchRequest(Context()).Execute("4006381333931", CatalogSearchCodeType.GTIN);

            backend.Last.AssertEbayCall("catalog", "Search");
            Assert.Equal("4006381333931", (string)backend.Last.Content["gtin"]);
            Assert.Equal("10", (string)backend.Last.Content["limit"]);
            Assert.False(found.Products.Single().DetailsLoaded);
            // An undefined search type throws before anything is sent, so the backend still holds
            // just the first request.
            await Assert.ThrowsAsync<RensatroException>(() => new SearchRequest(Context()).Execute("x", (CatalogSearchCodeType)9));
            Assert.Single(backend.Requests);
        }

        [Fact]
        public async Task CatalogProductAndTaxonomySuggestionsReadTheirReplies()
        {
            using var backend = new LoopbackBackend()
                .Reply("{\"epid\":\"2310\",\"title\":\"Acme phone\"}")
                .Reply("{\"categorySuggestions\":[{\"category\":{\"categoryId\":\"9355\",\"categoryName\":\"Phones\"},\"categoryTreeNodeAncestors\":[{\"categoryName\":\"Electronics\"}]}]}");

            var product = await new GetProductRequest(Context()).Execute("2310");
            var productCall = backend.Last;
            var suggestions = await new GetCategorySuggestionsRequest(Context()).Execute("phone");

            productCall.AssertEbayCall("catalog", "GetProduct");
            Assert.Equal("2310", (string)productCall.Content["epid"]);
            Assert.Equal("Acme phone", product.Product.Title);
            // A product read by GetProduct is marked as having its details loaded, unlike a search
            // hit.
            Assert.True(product.Product.DetailsLoaded);
            backend.Last.AssertEbayCall("taxonomy", "GetCategorySuggestions");
            Assert.Equal("phone", (string)backend.Last.Content["q"]);
            Assert.Equal("9355", suggestions.CategorySuggestions.Single().Category.CategoryID);
            // Each suggestion keeps its ancestor categories from categoryTreeNodeAncestors.
            Assert.Equal("Electronics", suggestions.CategorySuggestions.Single().CategoryTreeNodeAncestors.Single().CategoryName);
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
            // The bid percentage stays the string 5.0, as sent.
            Assert.Equal("5.0", campaigns.Campaigns.Single().FundingStrategy.BidPercentage);
            backend.Last.AssertEbayCall("negotiation", "FindEligibleItems");
            Assert.Equal("110", eligible.EligibleItems.Single().ListingId);
        }

        [Fact]
        public async Task MediaAndMetadataUploadADocumentAndReadConditionPolicies()
        {
            // A real file is needed because its content goes into the upload body.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "%PDF-1.4 sheet");
            using var backend = new LoopbackBackend()
                .Reply("{\"documentId\":\"D1\"}")
                .Reply("{\"itemConditionPolicies\":[{\"categoryId\":\"9355\"}]}");

            // The document ID goes into the upload path, and the file is posted as multipart form
            // data under the name document.
            var uploaded = await new UploadDocumentRequest(Context()).Execute("D1", path);
            var upload = backend.Last;
            var policies = await new ItemConditionPoliciesRequest(Context()).Execute("9355");
            // The file is deleted before the assertions, so a failing assertion does not leave it
            // behind.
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

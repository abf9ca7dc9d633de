/*
 * Tests the HTTP client layer against LoopbackBackend, which records each request and answers with
 * the replies queued on it. It covers the routes used by the order, shipping label and template
 * servers, and the session and client ID headers. It also covers how error replies become
 * RensatroException and that a cancelled request is not sent.
 */
using System.Text;
using rensatro.Models;
using rensatro.Models.Exceptions;
using rensatro.Models.Shippinglabel;
using rensatro.Services.API;
using rensatro.Services.Data;
using rensatro.Services.Http;
using rensatro.Services.Http.Ebay.Request;
using Xunit;
using static rensatro.Tests.Services.Http.LoopbackBackend;

namespace rensatro.Tests.Services.Http
{
    /// <summary>
    /// Tests in the Backend collection run one at a time, which these tests need because they share
    /// static state such as UserData's token.
    /// </summary>
    [Collection("Backend")]
    public class BackendClientTests
    {
        [Fact]
        public async Task OrderShippinglabelAndTemplateServersUseTheirRoutes()
        {
            // One reply is queued per call, in the order of the calls below; the empty one answers
            // the PATCH.
            using var backend = new LoopbackBackend()
                .Reply("%PDF label")
                .Reply("")
                .Reply("{\"CarrierCode\":\"DHL\",\"Name\":\"Deutsche Post DHL\"}")
                .Reply("[{\"TemplateId\":3,\"Name\":\"Classic\"}]");

            byte[] label = await new OrderServer().GetOrderLabel("12-34");
            // Last is read after each call because the next call replaces it.
            var labelCall = backend.Last;
            await new OrderServer().PatchServerOrders(new List<string> { "12-34" }, new List<KeyValueType> { new KeyValueType("Paid", true) });
            var patchCall = backend.Last;
            CarrierType carrier = await new ShippinglabelServer().GetCarrier(CarrierCodeType.DHL);
            var carrierCall = backend.Last;
            var templates = await new TemplateServer().GetServerTemplatesInformation();

            Assert.Equal("GET /v2/ebay/orders/12-34/label", labelCall.Method + " " + labelCall.Path);
            Assert.Equal("%PDF label", Encoding.UTF8.GetString(label));
            Assert.Equal("PATCH /v2/ebay/orders", patchCall.Method + " " + patchCall.Path);
            // The PATCH body lists the order IDs under orderIds and the changes as Key entries
            // under values.
            Assert.Equal("12-34", (string)patchCall.Json["orderIds"][0]);
            Assert.Equal("Paid", (string)patchCall.Json["values"][0]["Key"]);
            Assert.Equal("GET /v2/sl/carriers/DHL", carrierCall.Method + " " + carrierCall.Path);
            Assert.Equal("Deutsche Post DHL", carrier.Name);
            // The template route adds a ts query value, so only the prefix is compared.
            Assert.StartsWith("GET /templates?ts=", backend.Last.Method + " " + backend.Last.Path);
            Assert.Equal("Classic", templates.Single().Name);
        }

        [Fact]
        public async Task RequestsCarryTheSessionTokenAndClientIdUnlessTurnedOff()
        {
            using var backend = new LoopbackBackend();
            // The token sits in static user data and is cleared after the calls, so later tests
            // start without it.
            UserData.UserInformation.RensatroToken = "session-1";

            await ApiClient.Get<object>("/v2/user/subscription");
            var signedIn = backend.Last;
            // With CTID and Bearer off, neither header is sent, and the space in the query value
            // is encoded as %20.
            await ApiClient.SendRequest<object>(new RequestResource("/v2/updates/client") { CTID = false, Bearer = false, QueryParams = { ["lang"] = "de en" } });
            UserData.UserInformation.RensatroToken = string.Empty;

            Assert.Equal("Bearer session-1", signedIn.Authorization);
            Assert.False(string.IsNullOrEmpty(signedIn.CTID));
            Assert.Equal("/v2/updates/client?lang=de%20en", backend.Last.Path);
            Assert.Null(backend.Last.Authorization);
            Assert.Null(backend.Last.CTID);
        }

        [Fact]
        public async Task ABackEndErrorReachesTheCallerAsRensatroException()
        {
            using var backend = new LoopbackBackend()
                .Reply("{\"errorMessage\":\"Invalid category\",\"messages\":[\"Invalid category\",\"Leaf category required\"]}", 400)
                .Reply("Service unavailable", 503);

            // A JSON error body fills ErrorMessage and Messages, while a plain-text body, here
            // with status 503, becomes the ErrorMessage itself.
            var ebayError = await Assert.ThrowsAsync<RensatroException>(() => new GetItemAspectsForCategoryRequest(Context()).Execute("1"));
            var plainError = await Assert.ThrowsAsync<RensatroException>(() => ApiClient.Delete("/v2/sl/shipments/4"));

            Assert.Equal("Invalid category", ebayError.Error.ErrorMessage);
            Assert.Equal(2, ebayError.Error.Messages.Count);
            Assert.Equal("Service unavailable", plainError.Error.ErrorMessage);
        }

        [Fact]
        public async Task ACancelledRequestIsNotSent()
        {
            using var backend = new LoopbackBackend();
            var cancel = new CancellationTokenSource();
            // The token is cancelled before Execute, so the call fails with an
            // OperationCanceledException or a subtype of it, and the backend records no request.
            cancel.Cancel();

            var request = new GetStoreRequest(Context()) { CancelRequest = cancel };

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => request.Execute());
            Assert.Empty(backend.Requests);
        }
    }
}

/*
 * Provides a fake HTTP back-end for the tests. The constructor finds a free loopback port, starts
 * an HttpListener on it, points MainAPIURL there and starts a background serve loop. Tests queue
 * replies with Reply, then read what was sent through Requests or Last. Dispose restores the
 * setting and closes the listener, and closing makes the loop's pending GetContextAsync throw so
 * the loop ends.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using rensatro.Services.Http.Ebay.Request;
using Xunit;

namespace rensatro.Tests.Services.Http
{
    /// <summary>
    /// Tests that point the program's back-end URL at a LoopbackBackend run one after another.
    /// </summary>
    [CollectionDefinition("Backend")]
    public class BackendCollection
    {
    }

    /// <summary>
    /// Stands in for the back-end on 127.0.0.1: answers each request with the next reply the test
    /// queued (200 with an empty body when none is left) and records what was sent. While it
    /// lives, Properties.Settings.Default.MainAPIURL points at it.
    /// </summary>
    internal sealed class LoopbackBackend : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Concurrent because Reply runs on the test thread while Serve dequeues on a pool thread.
        /// </summary>
        private readonly ConcurrentQueue<(int Status, string Body)> replies = new ConcurrentQueue<(int, string)>();
        /// <summary>
        /// Guarded by locking the list itself: Serve adds to it and Requests reads it.
        /// </summary>
        private readonly List<SentRequest> requests = new List<SentRequest>();
        private readonly string previousUrl;

        public LoopbackBackend()
        {
            // Binding port 0 lets the OS choose a free port. The probe is stopped right away so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Saved before the overwrite so Dispose can put it back.
            previousUrl = Properties.Settings.Default.MainAPIURL;
            Properties.Settings.Default.MainAPIURL = $"http://127.0.0.1:{port}";
            // The loop runs on a pool thread. The listener is already started, so requests that
            // arrive before the first GetContextAsync still wait in its queue.
            _ = Task.Run(Serve);
        }

        public IReadOnlyList<SentRequest> Requests
        {
            // Returns a copy taken under the lock, so callers iterate a snapshot while Serve keeps
            // adding.
            get { lock (requests) return requests.ToList(); }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when nothing has been recorded yet.
        /// </summary>
        public SentRequest Last => Requests[^1];

        /// <summary>
        /// Replies are used in queue order, one per request. Returning this lets calls chain.
        /// </summary>
        public LoopbackBackend Reply(string body, int status = 200)
        {
            replies.Enqueue((status, body));
            return this;
        }

        /// <summary>
        /// Gives the site and account values that AssertEbayCall checks for.
        /// </summary>
        public static RequestContext Context() => new RequestContext(77, 5);

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Throws once Dispose has closed the listener; the catch then ends the loop.
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var body = new MemoryStream();
                // The whole body is read before the request is recorded, so Body holds everything
                // the client sent.
                await context.Request.InputStream.CopyToAsync(body);
                lock (requests)
                {
                    requests.Add(new SentRequest(context.Request.HttpMethod, context.Request.Url.PathAndQuery,
                        context.Request.Headers["Authorization"], context.Request.Headers["CTID"],
                        context.Request.ContentType, body.ToArray()));
                }

                // For example, after Reply("{}") the first request gets 200 with "{}" and the
                // second gets 200 with an empty body.
                var (status, text) = replies.TryDequeue(out var reply) ? reply : (200, "");
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = bytes.Length;
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Restored before closing, so later tests see the URL that was set before this
            // backend.
            Properties.Settings.Default.MainAPIURL = previousUrl;
            listener.Close();
        }
    }

    internal record SentRequest(string Method, string Path, string Authorization, string CTID, string ContentType, byte[] Body)
    {
        public string Text => Encoding.UTF8.GetString(Body);

        /// <summary>
        /// Parsing throws on an empty or non-JSON body.
        /// </summary>
        public JObject Json => JObject.Parse(Text);

        /// <summary>
        /// Null when the body has no Content property.
        /// </summary>
        public JToken Content => Json["Content"];

        /// <summary>
        /// An eBay call: POST /v2/ebay/api/{api} with the request context (site 77, account 5) as
        /// body.
        /// </summary>
        public void AssertEbayCall(string api, string callName)
        {
            Assert.Equal("POST " + "/v2/ebay/api/" + api, Method + " " + Path);
            Assert.Equal(callName, (string)Json["CallName"]);
            Assert.Equal(77, (int)Json["SiteID"]);
            Assert.Equal(5, (int)Json["AccountID"]);
        }
    }
}

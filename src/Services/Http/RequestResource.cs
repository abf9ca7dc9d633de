using rensatro.Services.Http.Ebay.Request;
using System.Collections.Generic;

namespace rensatro.Services.Http
{
    /// <summary>
    /// One request to the back-end: host, path, method, body and the headers it carries. A
    /// resource built with a RequestContext sends that context as its body, read when the request
    /// is sent, so later changes to the context's Content go along.
    /// </summary>
    public class RequestResource
    {
        #region Constructors

        public RequestResource()
        {
        }

        public RequestResource(string path) : this(APIHostCodeType.MainAPI, path)
        {
        }

        public RequestResource(APIHostCodeType host, string path)
        {
            Host = host;
            Path = path;
        }

        public RequestResource(APIHostCodeType host, string path, RequestContext context) : this(host, path)
        {
            Content = context;
        }

        #endregion

        #region Properties

        public APIHostCodeType Host { get; set; }

        /// <summary>
        /// The path below the host's base URL, with any query string, e.g. /v2/ebay/orders?s=0.
        /// </summary>
        public string Path { get; set; }

        public HttpMethod Method { get; set; }

        /// <summary>
        /// Sent as JSON, or as the file bytes when FileDetails is set. Null sends no body.
        /// </summary>
        public object Content { get; set; }

        public FileContentDetails FileDetails { get; set; }

        /// <summary>
        /// Sends the client instance id in the CTID header.
        /// </summary>
        public bool CTID { get; set; } = true;

        /// <summary>
        /// Sends the stored session token as the Bearer authorization.
        /// </summary>
        public bool Bearer { get; set; } = true;

        /// <summary>
        /// Added to the query string of Path when the request is sent.
        /// </summary>
        public IDictionary<string, string> QueryParams { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Asks the back-end for the full representation instead of its minimal one.
        /// </summary>
        public bool PreventMinimal { get; set; }

        /// <summary>
        /// Keeps the raw reply bytes in ApiClientResult.Body.
        /// </summary>
        public bool ReadBody { get; set; }

        #endregion

        #region Methods

        public void SetPath(string pathAndQuery)
        {
            Path = pathAndQuery;
        }

        #endregion
    }
}

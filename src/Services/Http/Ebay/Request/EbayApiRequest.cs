using System.Threading;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// Base of the eBay requests. Each call goes to the back-end as POST /v2/ebay/api/{api} (the
    /// API name in lower case) with the context as body; the back-end makes the eBay call and
    /// answers with the result as JSON. Cancelling CancelRequest stops the request.
    /// </summary>
    public class EbayApiRequest
    {
        #region Properties

        public RequestContext Context { get; set; }

        public CancellationTokenSource CancelRequest { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sends the context and reads the reply into T; an empty reply gives default(T).
        /// </summary>
        protected async Task<T> RequestApi<T>()
        {
            var (_, result) = await ApiClient.SendRequest<T>(CreateResource(), CancelRequest?.Token ?? CancellationToken.None);
            return result;
        }

        /// <summary>
        /// Sends the context; the reply is not read.
        /// </summary>
        protected async Task RequestApi()
        {
            await ApiClient.SendRequest(CreateResource(), CancelRequest?.Token ?? CancellationToken.None);
        }

        private RequestResource CreateResource()
        {
            return new RequestResource(APIHostCodeType.MainAPI, $"/v2/ebay/api/{Context.Api.ToString().ToLowerInvariant()}", Context)
            {
                Method = HttpMethod.POST
            };
        }

        #endregion
    }
}

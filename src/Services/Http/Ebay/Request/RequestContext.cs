namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// What an eBay call needs on the back-end: the site, the connected account whose eBay token
    /// is used, the API and call name, the operation and the call's content. It is sent as the
    /// JSON body of POST /v2/ebay/api/{api}.
    /// </summary>
    public class RequestContext
    {
        #region Constructors

        public RequestContext(int siteId, int accountId)
        {
            SiteID = siteId;
            AccountID = accountId;
        }

        #endregion

        #region Properties

        public int SiteID { get; set; }

        public int AccountID { get; set; }

        public EbayAPICodeType Api { get; set; }

        public string CallName { get; set; }

        public CRUDCodeType Method { get; set; }

        public object Content { get; set; }

        #endregion

        #region Methods

        public void SetApi(EbayAPICodeType api, string callName)
        {
            Api = api;
            CallName = callName;
        }

        #endregion
    }
}

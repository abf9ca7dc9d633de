namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// Base of the responses of the eBay requests.
    /// </summary>
    public class EbayApiResponse
    {
    }
}

/*
 * Loads catalog details for one product by its EPID and returns them wrapped in a response. A
 * product that comes back is marked with DetailsLoaded, so later code can tell it was filled in by
 * this call.
 */
using rensatro.Models.Ebay;
using rensatro.Services.Http.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetProductRequest : EbayApiRequest
    {
        public string EPID { get; set; }
        public GetProductResponse ApiResponse { get; set; }

        public GetProductRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetProductResponse> Execute(string epid)
        {
            // Kept on the request object so the EPID stays readable after Execute has run.
            EPID = epid;
            Context.SetApi(EbayAPICodeType.Catalog, "GetProduct");
            Context.Content = new Dictionary<string, string>
            {
                { "epid", EPID }
            };

            CatalogProductType product = await RequestApi<CatalogProductType>();
            ApiResponse = new GetProductResponse { Product = product };

            // If RequestApi returns no product, the flag step is skipped and Product stays null
            // instead of being dereferenced.
            if (ApiResponse.Product != null)
            {
                ApiResponse.Product.DetailsLoaded = true;
            }

            return ApiResponse;
        }
    }

    public class GetProductResponse : EbayApiResponse
    {
        public CatalogProductType Product { get; set; }
    }
}

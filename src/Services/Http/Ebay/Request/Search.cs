/*
 * Runs a catalog search by one of four criteria and returns the matching products. The criterion
 * decides the parameter name the query travels under, next to a result limit. The limit defaults
 * to 10 and may be changed before Execute.
 */
using rensatro.Models.Ebay;
using rensatro.Models.Exceptions;
using rensatro.Services.Http.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class SearchRequest : EbayApiRequest
    {
        public int Limit { get; set; }
        public string Query { get; set; }
        public CatalogSearchCodeType QueryType { get; set; }
        public SearchResponse ApiResponse { get; set; }

        public SearchRequest(RequestContext context)
        {
            Context = context;
            // Limit is read only when Execute builds the content, so a caller can change it
            // between construction and Execute.
            Limit = 10;
        }

        public async Task<SearchResponse> Execute(string query, CatalogSearchCodeType type)
        {
            Query = query;
            QueryType = type;
            Context.SetApi(EbayAPICodeType.Catalog, "Search");

            var content = new Dictionary<string, string>
            {
                { "limit", Limit.ToString() }
            };

            // Example: query "0123" with type GTIN gives the content {limit: "10", gtin: "0123"}.
            // Any type outside the four listed cases throws before a request is made.
            switch (type)
            {
                case CatalogSearchCodeType.Query:
                    content.Add("q", Query);
                    break;
                case CatalogSearchCodeType.MPN:
                    content.Add("mpn", Query);
                    break;
                case CatalogSearchCodeType.GTIN:
                    content.Add("gtin", Query);
                    break;
                case CatalogSearchCodeType.CategoryIds:
                    content.Add("category_ids", Query);
                    break;
                default:
                    throw new RensatroException(new rensatro.Models.RensatroErrorType());
            }

            Context.Content = content;

            List<CatalogProductType> products = await RequestApi<List<CatalogProductType>>();
            ApiResponse = new SearchResponse { Products = products };
            return ApiResponse;
        }
    }

    public class SearchResponse : EbayApiResponse
    {
        public List<CatalogProductType> Products { get; set; }
    }
}

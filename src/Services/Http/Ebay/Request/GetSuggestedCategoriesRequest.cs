/*
 * Asks for category suggestions matching a text query through the Trading call
 * GetSuggestedCategories. It returns the parsed response without a null fallback.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetSuggestedCategoriesRequest : EbayApiRequest
    {
        public string Query { get; set; }
        public GetSuggestedCategoriesResponse ApiResponse { get; set; }

        public GetSuggestedCategoriesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetSuggestedCategoriesResponse> Execute(string query)
        {
            Query = query;
            Context.SetApi(EbayAPICodeType.Trading, "GetSuggestedCategories");
            // The query is added unchanged under the key query. An empty or null query is not
            // filtered out here.
            Context.Content = new Dictionary<string, string> { { "query", Query } };
            ApiResponse = await RequestApi<GetSuggestedCategoriesResponse>();
            return ApiResponse;
        }
    }

    public class GetSuggestedCategoriesResponse : EbayApiResponse
    {
        public List<SuggestedCategoryType> SuggestedCategoryArray { get; set; }
    }
}

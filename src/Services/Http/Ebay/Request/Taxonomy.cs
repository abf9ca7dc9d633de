using rensatro.Models.Ebay.Taxonomy;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// Suggests leaf categories for a search text.
    /// </summary>
    public class GetCategorySuggestionsRequest : EbayApiRequest
    {
        public GetCategorySuggestionsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public string Query { get; set; }

        public GetCategorySuggestionsResponse ApiResponse { get; set; }
        #endregion

        /// <summary>
        /// Sends the search text to eBay; an empty reply gives a response without suggestions.
        /// </summary>
        public async Task<GetCategorySuggestionsResponse> Execute(string query)
        {
            Query = query;
            Context.SetApi(EbayAPICodeType.Taxonomy, "GetCategorySuggestions");
            Context.Content = new Dictionary<string, string> { { "q", Query } };
            ApiResponse = await RequestApi<GetCategorySuggestionsResponse>() ?? new GetCategorySuggestionsResponse();
            return ApiResponse;
        }
    }

    public class GetCategorySuggestionsResponse : EbayApiResponse
    {
        public List<CategorySuggestionType> CategorySuggestions { get; set; }
    }

    /// <summary>
    /// Loads the aspects (item specifics) that eBay knows for a category.
    /// </summary>
    public class GetItemAspectsForCategoryRequest : EbayApiRequest
    {
        public GetItemAspectsForCategoryRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public string CategoryID { get; set; }

        public GetItemAspectsForCategoryResponse ApiResponse { get; set; }
        #endregion

        /// <summary>
        /// Sends the category id to eBay; an empty reply gives a response without aspects.
        /// </summary>
        public async Task<GetItemAspectsForCategoryResponse> Execute(string categoryId)
        {
            CategoryID = categoryId;
            Context.SetApi(EbayAPICodeType.Taxonomy, "GetItemAspectsForCategory");
            Context.Content = new Dictionary<string, string> { { "categoryId", CategoryID } };
            ApiResponse = await RequestApi<GetItemAspectsForCategoryResponse>() ?? new GetItemAspectsForCategoryResponse();
            return ApiResponse;
        }
    }

    public class GetItemAspectsForCategoryResponse : EbayApiResponse
    {
        public List<AspectType> Aspects { get; set; }
    }
}

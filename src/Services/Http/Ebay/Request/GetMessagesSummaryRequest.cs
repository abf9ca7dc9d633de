/*
 * Requests the per-folder message summary through the Trading call GetMessageSummary. It leaves
 * Context.Content as it is and returns an empty response instead of null when nothing is parsed.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetMessagesSummaryRequest : EbayApiRequest
    {
        public GetMessagesSummaryResponse ApiResponse { get; set; }

        public GetMessagesSummaryRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetMessagesSummaryResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetMessageSummary");
            ApiResponse = await this.RequestApi<GetMessagesSummaryResponse>();
            // Even after this fallback FolderSummary may be null, so callers need to check it
            // before iterating.
            if (ApiResponse == null)
            {
                ApiResponse = new GetMessagesSummaryResponse();
            }
            return ApiResponse;
        }
    }

    public class GetMessagesSummaryResponse : EbayApiResponse
    {
        public List<MyMessagesFolderSummaryType> FolderSummary { get; set; }
    }
}

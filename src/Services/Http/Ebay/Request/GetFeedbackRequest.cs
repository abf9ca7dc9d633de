using rensatro.Models.Ebay;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// Trading GetFeedback: the feedback entries received by the account; the back-end returns
    /// the entries as a list.
    /// </summary>
    public class GetFeedbackRequest : EbayApiRequest
    {
        public GetFeedbackResponse ApiResponse { get; set; }

        public GetFeedbackRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetFeedbackResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetFeedback");
            var feedback = await RequestApi<List<FeedbackDetailType>>();
            ApiResponse = new GetFeedbackResponse { FeedbackDetailArray = feedback ?? new List<FeedbackDetailType>() };
            return ApiResponse;
        }
    }

    public class GetFeedbackResponse : EbayApiResponse
    {
        public List<FeedbackDetailType> FeedbackDetailArray { get; set; }
    }
}

/*
 * Fetches the account's feedback summary through the Trading call GetFeedbackSummary and copies it
 * into the stored account data. When a response arrives, the summary is written to
 * AccountInformation.AccountData, and the score too when it was present. The account data is then
 * saved and change notification is raised.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Threading.Tasks;
using User = rensatro.Models.Ebay.UserType;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetFeedbackSummaryRequest : EbayApiRequest
    {
        public GetFeedbackSummaryResponse ApiResponse { get; set; }

        public GetFeedbackSummaryRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetFeedbackSummaryResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetFeedbackSummary");
            ApiResponse = await this.RequestApi<GetFeedbackSummaryResponse>();
            // A null result returns an empty response early, so the stored account data is left
            // untouched.
            if (ApiResponse == null)
            {
                ApiResponse = new GetFeedbackSummaryResponse();
                return ApiResponse;
            }

            // Checking the flag keeps an absent score from overwriting the stored one with 0.
            if (ApiResponse.FeedbackScoreSpecified)
            {
                AccountInformation.AccountData.User.FeedbackScore = ApiResponse.FeedbackScore;
            }
            // The summary is copied unconditionally, so a null FeedbackSummary in the reply
            // replaces the stored one with null.
            AccountInformation.AccountData.FeedbackSummary = ApiResponse.FeedbackSummary;
            // Saving happens before UpdatePropertyChanged is called.
            AccountInformation.Save(AccountInformationSelectorCodeType.AccountData);
            AccountInformation.UpdatePropertyChanged();
            return ApiResponse;
        }
    }

    public class GetFeedbackSummaryResponse : EbayApiResponse
    {
        public FeedbackSummaryType FeedbackSummary { get; set; }

        /// <summary>
        /// The setter itself raises FeedbackScoreSpecified, so any assignment, including one of 0,
        /// marks the score as present.
        /// </summary>
        private int _feedbackScore;
    public int FeedbackScore
        {
            get { return _feedbackScore; }
            set
            {
                _feedbackScore = value;
                FeedbackScoreSpecified = true;
            }
        }

        public bool FeedbackScoreSpecified { get; set; }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Services.Data;
using rensatro.Services.DB;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Services
{
    /// <summary>
    /// The feedback received by the current account: fetched from eBay through the back-end, kept
    /// in rensatro.db (FeedbackStore) and shown as rows in FeedbackList.
    /// </summary>
    public static class FeedbackService
    {
        #region Properties
        public static readonly object FeedbackLock = new();

        public static ObservableCollection<FeedbackRowType> FeedbackList { get; set; } = new();

        private static readonly FeedbackStore Store = new FeedbackStore();
        #endregion

        #region Methods
        /// <summary>
        /// Fills FeedbackList with the stored feedback of the current account.
        /// </summary>
        public static void LoadFeedbackList()
        {
            List<FeedbackRowType> rows = Store.GetFeedbackList();

            lock (FeedbackLock)
            {
                FeedbackList.Clear();
                rows.ForEach(FeedbackList.Add);
            }
        }

        /// <summary>
        /// Fetches the account's feedback from eBay, stores it and reloads the list. A back-end
        /// error is thrown as RensatroException; a failed save leaves the list as it was.
        /// </summary>
        public static async Task SynchronizeFeedbackList()
        {
            var request = new GetFeedbackRequest(new RequestContext(
                SettingsHelper.Settings.AccountSettings.SiteID,
                UserData.AccountInformation.AccountID));

            GetFeedbackResponse response = await request.Execute();

            if (response.FeedbackDetailArray == null || response.FeedbackDetailArray.Count == 0)
            {
                return;
            }

            if (Store.StoreFeedbackList(response.FeedbackDetailArray))
            {
                LoadFeedbackList();
            }
        }
        #endregion
    }
}

/*
 * Code-behind for the feedback view: it gives the grid's filter row a fixed height, lets the user
 * force a feedback list sync or reload the feedback summary, and filters grid rows by comment type
 * from a combo box. Both async handlers share the LoadingInformation.Instance.Feedback flag: each
 * returns early while it is set, sets it before awaiting, and clears it in finally so a thrown
 * error cannot leave it stuck. Exceptions go to App.CaptureException instead of escaping the async
 * void handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Notification.Wpf;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using rensatro.Models;
using rensatro.Services;
using rensatro.Services.Data;

namespace rensatro.Views.MainWindow.Controls
{
    public partial class Feedback
    {
        public Feedback()
        {
            InitializeComponent();

            dgFeedback.QueryRowHeight += (s, e) =>
            {
                // Only the filter row gets the 28-unit height; setting Handled makes the grid use
                // it, and every other row keeps its default height.
                if (GridIndexResolver.IsFilterRowIndex(dgFeedback, e.RowIndex))
                {
                    e.Height = 28;
                    e.Handled = true;
                }
            };
        }

        private async void ForceFeedbackUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (LoadingInformation.Instance.Feedback)
                return;

            try
            {
                LoadingInformation.Instance.Feedback = true;

                await FeedbackService.SynchronizeFeedbackList();

                // This success toast is reached only if the sync finished without throwing.
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast,
                    ManageData.FindResource("feedbacksyncsuccess"),
                    NotificationType.Success);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
            finally
            {
                LoadingInformation.Instance.Feedback = false;
            }
        }

        private async void ReloadFeedbackSummary(object sender, MouseButtonEventArgs e)
        {
            if (LoadingInformation.Instance.Feedback)
                return;

            try
            {
                LoadingInformation.Instance.Feedback = true;

                await ManageData.EbayDetails.GetServerEbayAccountData(AccountDataCodeType.GetFeedbackSummary,
                    true);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                // Unlike the forced sync, a failed summary reload also shows an error toast.
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast,
                    ManageData.FindResource("somethingwentwrong"),
                    NotificationType.Error);
            }
            finally
            {
                LoadingInformation.Instance.Feedback = false;
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged can fire before the grid field is assigned, so this skips
                // filtering then.
                if (dgFeedback is null)
                    return;

                // Clearing first keeps predicates from stacking across selections. Index 0 or any
                // unmatched index leaves the grid unfiltered, and index 2 shows only rows whose
                // CommentType equals "Neutral".
                dgFeedback.ClearFilters();

                if (cbFilter.SelectedIndex == 1)
                {
                    dgFeedback.Columns["CommentType"].FilterPredicates.Add(new FilterPredicate
                    {
                        FilterType = FilterType.Equals,
                        FilterValue = "Positive",
                    });
                }
                else if (cbFilter.SelectedIndex == 2)
                {
                    dgFeedback.Columns["CommentType"].FilterPredicates.Add(new FilterPredicate
                    {
                        FilterType = FilterType.Equals,
                        FilterValue = "Neutral"
                    });
                }
                else if (cbFilter.SelectedIndex == 3)
                {
                    dgFeedback.Columns["CommentType"].FilterPredicates.Add(new FilterPredicate
                    {
                        FilterType = FilterType.Equals,
                        FilterValue = "Negative"
                    });
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }
    }
}

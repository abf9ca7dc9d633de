/*
 * A user control with three click handlers: one reloads sync items, one picks a navigation tree
 * entry from a tile's Tag, and one opens a subscription page through ManageData.StartProcess. The
 * reload is guarded by the shared LoadingInformation.Instance.SyncItems flag. It refreshes client
 * information, sets the stored timestamp back, clears the local items and then synchronizes them
 * again, reporting the result in a toast.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using rensatro.Models.Exceptions;
using rensatro.Services;
using rensatro.Services.Data;
using static rensatro.Services.Data.UserData;
using rensatro.Services.Http;
using MahApps.Metro.Controls;
using Notification.Wpf;

namespace rensatro.Views.MainWindow.Controls.ItemControls
{
    public partial class SyncItemsDashboard : UserControl
    {
        public SyncItemsDashboard()
        {
            InitializeComponent();
        }

        private async void ReloadSyncItems_Click(object sender, RoutedEventArgs e)
        {
            // A click while a reload runs returns before the try, so the finally block below
            // clears only the flag this click set.
            if (LoadingInformation.Instance.SyncItems) return;
            try
            {
                LoadingInformation.Instance.SyncItems = true;
                // Client information is refreshed first, so if this call throws, the existing
                // items and timestamp are left untouched.
                await ManageData.Client.InitClientInformation(false, false, false);
                // The timestamp is set to a fixed past date before the items are cleared and
                // fetched again.
                UserInformation.SyncItemsTimestamp =
                    new DateTime(2016, 9, 15);
                // If SynchronizeSyncItems then throws, the items stay cleared and the timestamp
                // stays reset.
                ItemService.ClearSyncItems();
                await ItemService.SynchronizeSyncItems();
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast,
                    ManageData.FindResource("itemsyncsuccess"), NotificationType.Success);
            }
            catch (RensatroException exception)
            {
                // A RensatroException's own error message is shown to the user. Any other
                // exception is captured and shown with a generic text, so nothing escapes this
                // async void handler.
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, exception.Error.ErrorMessage,
                    NotificationType.Error);
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast,
                    ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
            }
            finally
            {
                // The flag is cleared after success and after both error paths, so a later click
                // can start a new reload.
                LoadingInformation.Instance.SyncItems = false;
            }
        }

        private void Tile_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Tile tile) return;

            // A Tag that is not a string becomes null and falls to the default, which only expands
            // the sync group and selects nothing.
            switch (tile.Tag as string)
            {
                case "SyncDraft":
                    App.MainWindow.Navigation.TviItemsSyncDraft.IsSelected = true;
                    break;
                case "SyncQueue":
                    App.MainWindow.Navigation.TviItemsSyncQueue.IsSelected = true;
                    break;
                case "SyncScheduled":
                    App.MainWindow.Navigation.TviItemsSyncScheduled.IsSelected = true;
                    break;
                default:
                    App.MainWindow.Navigation.TviItemsSync.IsExpanded = true;
                    break;
            }
        }

        private void ManageSyncItems_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from starting the process is caught and ignored, so the click then
                // has no visible effect.
                ManageData.StartProcess(ApiClient.FrontendURL + "/redirect/member/subscription", null);
            }
            catch (Exception)
            {
            }
        }
    }
}

/*
 * Code-behind for a control that binds to itself, with two click handlers: one resynchronises
 * client information behind a shared loading flag and reports the outcome as a main-window toast,
 * the other opens the apps page under the frontend URL.
 */
using rensatro.Models.Exceptions;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http;
using Notification.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.MainWindow.Controls;
public partial class AppsView : UserControl {
    public AppsView() {
        InitializeComponent();
        // Setting DataContext to the control lets its XAML bind directly to the control's own
        // members.
        DataContext = this;
    }

    private async void ReloadAppStatusClicked(object sender, RoutedEventArgs e) {
        // Guard against overlapping refreshes: a second click while Default is set returns here,
        // before the try, so the finally below clears only the flag this click set.
        if (LoadingInformation.Instance.Default) {
            return;
        }

        try {
            LoadingInformation.Instance.Default = true;
            await ManageData.Client.InitClientInformation(false, true, false);
            NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("successfullysynchronised"), NotificationType.Success);
        } catch (RensatroException dex) {
            NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, dex.Error.ErrorMessage, NotificationType.Error);
        } catch (Exception) {
            NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
        } finally {
            // Resetting in finally keeps a failed sync from blocking later clicks.
            LoadingInformation.Instance.Default = false;
        }
    }

    private void ConnectShippingLabelClicked(object sender, RoutedEventArgs e) {
        try {
            // Any exception from launching is caught and ignored, so a failed launch shows no
            // message.
            ManageData.StartProcess(ApiClient.FrontendURL + "/redirect/member/apps", null);
        } catch (Exception) {
        }
    }
}

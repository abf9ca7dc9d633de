using System;
using System.Threading.Tasks;
using rensatro.Models.Exceptions;
using rensatro.Services.Data;
using Notification.Wpf;

namespace rensatro.Services
{
    /// <summary>
    /// Shows toasts in the notification area of a window. The area's name is the target's name
    /// (MainToast, ManageItemToast, ...); with no such area shown the toast appears on its own.
    /// </summary>
    public static class NotificationService
    {
        #region Properties

        private static NotificationManager Manager { get; } = new NotificationManager();

        #endregion

        #region Methods

        public static void ShowWindowToast(WindowToastCodeType target, string message, NotificationType type = NotificationType.Information)
        {
            try
            {
                Manager.Show(message, type, target.ToString());
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
            }
        }

        /// <summary>
        /// Runs a job of a view; a back-end error shows its own text in the target (the main window
        /// unless given), any other failure is reported and shown as a general error.
        /// </summary>
        public static async Task RunShowingErrors(Func<Task> job, WindowToastCodeType target = WindowToastCodeType.MainToast)
        {
            try
            {
                await job();
            }
            catch (RensatroException ex)
            {
                ShowWindowToast(target, ex.Error.ErrorMessage, NotificationType.Error);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ShowWindowToast(target, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
            }
        }

        #endregion
    }
}

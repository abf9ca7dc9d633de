using System;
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

        #endregion
    }
}

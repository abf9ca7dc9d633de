/*
 * Lets the item window's tabs ask their host window for a toast through
 * ShowToastNotificationEvent, and gives their bindings change notification in which SetField
 * writes a backing field and notifies only when the value actually differs.
 */
using rensatro.Models.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Notification.Wpf;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Base of the item window's tabs: change notification for their bindings and the toast they
    /// ask the window to show.
    /// </summary>
    public class TabControlBase : UserControl, INotifyPropertyChanged
    {
        public event EventHandler<ToastNotificationEventArgs> ShowToastNotificationEvent;

        /// <summary>
        /// Defaults to an error toast; nothing is shown when no handler is attached.
        /// </summary>
        protected void ShowToast(string message, NotificationType notificationType = NotificationType.Error)
        {
            ShowToastNotificationEvent?.Invoke(this, new ToastNotificationEventArgs
            {
                Message = message,
                NotificationType = notificationType
            });
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns true only on a real change, so callers such as SelectedVariationImageType can
        /// chain follow-up work; equal values raise nothing.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion INotifyPropertyChanged
    }
}

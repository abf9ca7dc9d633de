/*
 * Shows one item in a window that binds to itself, with RensatroItem as the binding source; any
 * change to it, whether a new item or the same object changed in place, raises PropertyChanged so
 * the bound views refresh. OpenWindow keeps one window per ItemID. When asked, the window fetches
 * the listing from eBay after it loads and writes it into the item. ResetErrorMessage clears an
 * upload error on the stored or server copy first, and only then on the shown item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using Notification.Wpf;
using rensatro.Models;
using rensatro.Models.Exceptions;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Utils;
using rensatro.Views.Controls;
using rensatro.Views.Item.ManageItems;

namespace rensatro.Views.Item
{
    /// <summary>
    /// Read-only view of one item: its main values, images, specifics and shipping services
    /// (ShowItemGenerals), with its description and the reset of a failed upload.
    /// </summary>
    public partial class ShowItem : MetroWindow, INotifyPropertyChanged
    {
        #region Properties
        private RensatroItemType _RensatroItem;
        public RensatroItemType RensatroItem
        {
            get { return _RensatroItem; }
            // SetField raises PropertyChanged only for a different object, so code that changes
            // the current item in place calls OnPropertyChanged itself.
            set { SetField(ref _RensatroItem, value); }
        }
        #endregion

        #region Constructor
        public ShowItem(RensatroItemType item, bool doDownload)
        {
            InitializeComponent();
            DataContext = this;
            RensatroItem = item;

            if (doDownload)
            {
                // The download waits for Loaded, so the window and its loading ring are already
                // shown when the request starts.
                Loaded += async (s, e) => await DownloadItem();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the item in its own window; an item that is already shown is brought to the front.
        /// With doDownload the item is fetched again from eBay once it has an eBay item ID.
        /// </summary>
        public static void OpenWindow(RensatroItemType item, bool doDownload = false)
        {
            if (item == null)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("itemnotfound"), NotificationType.Error);
                return;
            }

            // Windows are matched by ItemID, not by object, so a second call with another copy of
            // the same item reuses the open window and its doDownload is ignored.
            ShowItem openWindow = Application.Current.Windows.OfType<ShowItem>().FirstOrDefault(x => x.RensatroItem?.ItemID == item.ItemID);
            if (openWindow != null)
            {
                ManageData.BringWindowToTop(openWindow);
                return;
            }

            new ShowItem(item, doDownload) { Owner = App.MainWindow }.Show();
        }

        private async Task DownloadItem()
        {
            string ebayItemId = RensatroItem.EbayItemType?.ItemID;
            // Without an eBay item ID there is no listing to fetch, and the item stays as it was
            // passed in.
            if (string.IsNullOrEmpty(ebayItemId))
            {
                return;
            }

            try
            {
                LoadingRing.Visibility = Visibility.Visible;
                LoadingRing.IsActive = true;

                var ebayItem = await ItemService.GetEbayItemTypeCall(ebayItemId, true);
                // A null answer keeps the shown listing; only a returned one replaces
                // EbayItemType.
                if (ebayItem != null)
                {
                    RensatroItem.EbayItemType = ebayItem;
                    // The item object is still the same, so SetField would not notify; raising the
                    // event here makes the bindings reread the new listing.
                    OnPropertyChanged(nameof(RensatroItem));
                }
            }
            catch (RensatroException ex)
            {
                // A back-end error carries its own message and is shown as is; any other failure
                // is captured and gets a general text.
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ex.Error.ErrorMessage, NotificationType.Error);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("errorwhileloadingitem"), NotificationType.Error);
            }
            finally
            {
                LoadingRing.IsActive = false;
                LoadingRing.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the item's description as the buyer sees it.
        /// </summary>
        public void ShowItemDescription()
        {
            try
            {
                var browser = new WebViewControl();
                var window = new MetroWindow
                {
                    Title = RensatroItem.EbayItemType?.Title,
                    Owner = this,
                    Width = 900,
                    Height = 700,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    Content = browser
                };
                // The browser lives as long as its window and is disposed when that window closes.
                window.Closed += (s, e) => browser.Dispose();
                window.Show();
                // A missing listing or description renders an empty page instead of failing.
                browser.SetHTML(RensatroItem.EbayItemType?.Description ?? string.Empty);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Clears the error of a failed upload, so the item is uploaded again with the next run.
        /// The stored item is changed, not the shown one, which may hold the listing from eBay; a
        /// sync item is changed on the server, as the item window does.
        /// </summary>
        public async void ResetErrorMessage()
        {
            try
            {
                // A sync item is the shown object itself, while a local one is read from the store
                // by ItemID, so for local items the shown copy and the stored copy are different
                // objects.
                RensatroItemType item = RensatroItem.IsSyncItem ? RensatroItem : ItemService.GetLocalItem(RensatroItem.ItemID);
                // Only an item in Error status is reset; a missing item or any other status leaves
                // everything unchanged.
                if (item == null || item.ProcessStatus != ProcessStatusCodeType.Error)
                {
                    return;
                }

                if (item.IsSyncItem)
                {
                    // The server is patched first, so if this throws, the catch below is reached
                    // before any local field has changed.
                    await ItemService.PatchSyncItem(item.ItemID, new List<KeyValueType>
                    {
                        new KeyValueType("processStatus", ProcessStatusCodeType.None),
                        new KeyValueType("message", "")
                    }, true);
                }

                item.ProcessStatus = ProcessStatusCodeType.None;
                item.Message = null;
                // For a local item the shown copy is updated only when SetItem reports success; a
                // sync item was already patched above.
                if (item.IsSyncItem || ItemService.SetItem(item))
                {
                    // The shown item is also changed because for a local item it is a different
                    // object; the event is raised by hand because the reference did not change.
                    RensatroItem.ProcessStatus = ProcessStatusCodeType.None;
                    RensatroItem.Message = null;
                    OnPropertyChanged(nameof(RensatroItem));
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }
        #endregion

        #region Events
        private void ReviseItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The editor opens modally in Revise mode, with its source derived from the item's
                // status.
                new ManageItem(RensatroItem.ItemID, ItemActionCodeType.Revise, Utilities.ConvertItemStatusToSource(RensatroItem.ItemStatus))
                {
                    Owner = this
                }.ShowDialog();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(this, ex.Message);
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
            }
        }
        #endregion

        #region Property changed
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // EqualityComparer<T>.Default decides here: an equal value leaves the field unchanged,
            // raises no event and returns false.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}

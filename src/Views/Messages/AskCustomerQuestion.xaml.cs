/*
 * Sends a question about one item to one eBay member and reports the result. ItemID and
 * RecipientID are fixed when the window is built, and only the subject and body come from the
 * user. Send builds an AddMemberMessageAAQToPartnerRequest from the configured site and the
 * current account. On success it shows a toast and closes. A RensatroException shows its own
 * message, and any other error is captured and shown as a generic one. In both error cases the
 * window stays open.
 */
using System;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using rensatro.Models.Exceptions;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Views.Messages
{
    /// <summary>
    /// A question to the buyer of an item, sent through eBay's member messages.
    /// </summary>
    public partial class AskCustomerQuestion : MetroWindow
    {
        #region Properties
        public string ItemID { get; }

        public string RecipientID { get; }
        #endregion

        #region Constructor
        public AskCustomerQuestion(string itemId, string recipientId)
        {
            ItemID = itemId;
            RecipientID = recipientId;

            InitializeComponent();
            // Set after InitializeComponent so that bindings in the XAML resolve against this
            // window's own properties.
            DataContext = this;
        }
        #endregion

        #region Events
        /// <summary>
        /// Sends the message; on success the window closes, on error it stays open with the text.
        /// </summary>
        private async void Send_Click(object sender, RoutedEventArgs e)
        {
            // A subject or body that is empty or only whitespace makes the click do nothing: no
            // message is shown and the button stays enabled.
            if (string.IsNullOrWhiteSpace(TbSubject.Text) || string.IsNullOrWhiteSpace(TbBody.Text))
            {
                return;
            }

            try
            {
                // Disabled while the request is awaited so that repeated clicks cannot send the
                // message twice; the finally block enables it again on every path.
                BtnSend.IsEnabled = false;

                var request = new AddMemberMessageAAQToPartnerRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID))
                {
                    EmailCopyToSender = CbCopyToSender.IsChecked == true
                };
                // The subject is trimmed, but the body is sent exactly as typed, including leading
                // and trailing whitespace.
                await request.Execute(ItemID, RecipientID, TbSubject.Text.Trim(), TbBody.Text);

                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("messagesent"), NotificationType.Success);
                Close();
            }
            catch (RensatroException ex)
            {
                await this.ShowMessageAsync(ManageData.FindResource("error"), ex.Error.ErrorMessage);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                await this.ShowMessageAsync(ManageData.FindResource("error"), ManageData.FindResource("somethingwentwrong"));
            }
            finally
            {
                BtnSend.IsEnabled = true;
            }
        }
        #endregion
    }
}

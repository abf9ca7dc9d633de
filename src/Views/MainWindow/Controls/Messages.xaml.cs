/*
 * Shows the shared message collection in the grid and applies the message grid setup; a failure in
 * either is captured, not rethrown, so the control still loads.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using rensatro.Services;
using rensatro.Services.Utils;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The member messages of the account in the message grid.
    /// </summary>
    public partial class Messages : UserControl
    {
        public Messages()
        {
            InitializeComponent();

            try
            {
                // WPF reads the collection under this lock, so changes made from other threads
                // must take the same lock.
                BindingOperations.EnableCollectionSynchronization(MessageService.Messages, MessageService.MessagesLock);
                dgMessages.ItemsSource = MessageService.Messages;
                DataGridHelper.InitGrid(dgMessages, GridTypeCodeType.Messages);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }
    }
}

using MahApps.Metro.Controls.Dialogs;
using rensatro.Models;
using rensatro.Services;
using rensatro.Services.Data;
using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The navigation tree of the main window. The main window shows the panel named by the Tag of
    /// the selected item; the other views select items by name to switch panels.
    /// </summary>
    public partial class Navigation : UserControl
    {
        #region Properties
        /// <summary>
        /// The current account's custom item folders and the items put into them. Each folder is
        /// shown under the item node of its type.
        /// </summary>
        public FolderData FolderData { get; private set; } = new FolderData();
        #endregion

        public Navigation()
        {
            InitializeComponent();

            // The item nodes offer a new folder of their type (the active node an active folder).
            foreach (CustomItemFolderType type in new[] { CustomItemFolderType.CustomFolderActive, CustomItemFolderType.CustomFolderAccount, CustomItemFolderType.CustomFolderDraft, CustomItemFolderType.CustomFolderQueue })
            {
                var newFolder = new MenuItem { Header = ManageData.FindResource("newfolder") };
                newFolder.Click += (s, e) => NewFolder(type);
                GetFolderNode(type).ContextMenu = new ContextMenu { Items = { newFolder } };
            }
        }

        #region Counts
        /// <summary>
        /// The header of each node that shows a count, as the markup gives it.
        /// </summary>
        private readonly Dictionary<TreeViewItem, object> CountHeaders = new();

        /// <summary>
        /// Shows the number of rows the list of the grid type shows (as DataGridHelper.UpdateRecordCount
        /// wrote it) after the header of the list's node.
        /// </summary>
        public void ShowCount(GridTypeCodeType type)
        {
            (TreeViewItem node, int count) = type switch
            {
                GridTypeCodeType.Active => (TviItemsActive, ItemService.ActiveViewCount),
                GridTypeCodeType.Scheduled => (TviItemsScheduled, ItemService.ScheduledViewCount),
                GridTypeCodeType.Sold => (TviItemsSold, ItemService.SoldViewCount),
                GridTypeCodeType.Unsold => (TviItemsUnsold, ItemService.UnsoldViewCount),
                GridTypeCodeType.Draft => (TviItemsLocalDraft, ItemService.DraftViewCount),
                GridTypeCodeType.Queue => (TviItemsLocalQueue, ItemService.QueueViewCount),
                GridTypeCodeType.SyncDraft => (TviItemsSyncDraft, ItemService.SyncDraftViewCount),
                GridTypeCodeType.SyncQueue => (TviItemsSyncQueue, ItemService.SyncQueueViewCount),
                GridTypeCodeType.SyncScheduled => (TviItemsSyncScheduled, ItemService.SyncScheduledViewCount),
                GridTypeCodeType.Orders => (TviOrders, OrderService.OrderViewCount),
                GridTypeCodeType.Messages => (TviMessages, MessageService.MessageViewCount),
                _ => (null, 0)
            };

            if (node != null)
            {
                CountHeaders.TryAdd(node, node.Header);
                node.Header = $"{CountHeaders[node]} ({count})";
            }
        }
        #endregion

        #region Folders
        /// <summary>
        /// The item node whose list a folder of the type filters.
        /// </summary>
        public TreeViewItem GetFolderNode(CustomItemFolderType type)
        {
            return type switch
            {
                CustomItemFolderType.CustomFolderAccount => TviItemsLocal,
                CustomItemFolderType.CustomFolderDraft => TviItemsLocalDraft,
                CustomItemFolderType.CustomFolderQueue => TviItemsLocalQueue,
                _ => TviItemsActive
            };
        }

        /// <summary>
        /// Shows the current account's folders in place of those shown before.
        /// </summary>
        public void LoadFolders()
        {
            FolderData.CustomItemFolders.ForEach(x => GetFolderNode(x.FolderType).Items.Remove(x));

            FolderData = ManageData.Client.GetFolderData(AccountCodeType.CurrentAccount);
            FolderData.CustomItemFolders.ForEach(x => GetFolderNode(x.FolderType).Items.Add(x));
        }

        public void SaveFolders()
        {
            ManageData.Client.SetFolderData(FolderData, AccountCodeType.CurrentAccount);
        }

        private async void NewFolder(CustomItemFolderType type)
        {
            try
            {
                App.MainWindow.HideHTMLPreview(true);
                string name = await App.MainWindow.ShowInputAsync(ManageData.FindResource("newfolder"), ManageData.FindResource("name"));
                App.MainWindow.HideHTMLPreview(false);
                if (string.IsNullOrWhiteSpace(name))
                {
                    return;
                }

                var folder = new CustomItemFolder { FolderName = name.Trim(), FolderType = type };
                FolderData.CustomItemFolders.Add(folder);
                GetFolderNode(type).Items.Add(folder);
                GetFolderNode(type).IsExpanded = true;
                SaveFolders();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
            }
        }

        /// <summary>
        /// Removes the folder and its item mappings; the items themselves stay.
        /// </summary>
        private async void DeleteFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((sender as MenuItem)?.DataContext is not CustomItemFolder folder ||
                    await ManageData.ShowMessageDialogAsync(App.MainWindow, ManageData.FindResource("areyousure"), folder.FolderName,
                        ManageData.FindResource("delete"), ManageData.FindResource("cancel")) != MessageDialogResult.Affirmative)
                {
                    return;
                }

                // The node of the folder's type is selected first, so its list shows unfiltered.
                GetFolderNode(folder.FolderType).IsSelected = true;
                GetFolderNode(folder.FolderType).Items.Remove(folder);
                FolderData.CustomItemFolders.Remove(folder);
                FolderData.ItemFolderMappingList.RemoveAll(x => x.FolderID == folder.FolderID);
                SaveFolders();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
            }
        }
        #endregion
    }
}

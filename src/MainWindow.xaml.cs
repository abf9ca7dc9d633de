using MahApps.Metro.Controls;
using MahApps.Metro.SimpleChildWindow;
using rensatro.Models;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Views.CSV;
using rensatro.Views.Item;
using rensatro.Views.Item.ManageItems;
using rensatro.Views.MainWindow.ChildWindows;
using rensatro.Views.MainWindow.Controls;
using rensatro.Views.MainWindow.Controls.ItemControls;
using rensatro.Views.Others;
using rensatro.Views.Templates;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace rensatro
{
    /// <summary>
    /// The main window: the navigation tree on the left, the panel of the selected item on the right.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        #region Properties
        /// <summary>
        /// The item lists, one per item status.
        /// </summary>
        public Items Items { get; private set; }

        public Orders Orders { get; private set; }

        public Messages Messages { get; private set; }

        private Dashboard DashboardView { get; set; }

        private Feedback FeedbackView { get; set; }

        private BestOffers BestOffersView { get; set; }

        private Campaigns CampaignsView { get; set; }

        private Promotions PromotionsView { get; set; }

        private StoreView StoreView { get; set; }

        private AppsView AppsView { get; set; }

        private HelpPages HelpView { get; set; }

        /// <summary>
        /// Panels that have no view of their own yet show their header as text.
        /// </summary>
        private TextBlock PlaceholderView { get; } = new TextBlock { Margin = new Thickness(10), FontSize = 16 };
        #endregion

        #region Constructor
        public MainWindow()
        {
            InitializeComponent();

            Items = new Items();
            Orders = new Orders();
            Messages = new Messages();
            CreateAccountPanels();
            HelpView = new HelpPages();

            Navigation.NavigationTree.SelectedItemChanged += NavigationTree_SelectedItemChanged;

            // The scheduled CSV exports are checked once a minute while the window is open.
            var exportTimer = new DispatcherTimer { Interval = System.TimeSpan.FromMinutes(1) };
            exportTimer.Tick += async (s, a) => await CSVService.RunDueExportOperations();
            exportTimer.Start();
        }
        #endregion

        #region Window
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                BindingOperations.EnableCollectionSynchronization(FeedbackService.FeedbackList, FeedbackService.FeedbackLock);
                OrderService.LoadOrders();
                DashboardView.InitDashboard();
                DashboardView.CalculateChartsAndOrders();
                Navigation.LoadFolders();
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
            }

            Navigation.TviDashboard.IsSelected = true;
        }

        /// <summary>
        /// The grid layouts are kept for the next start.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                SettingsHelper.Settings.SaveDataGridViews();
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
            }
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Shows the panel named by the Tag of the selected navigation item.
        /// </summary>
        private void NavigationTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A custom item folder shows the list of the item node it is under, filtered to its items.
            object selected = e.NewValue is CustomItemFolder folder ? Navigation.GetFolderNode(folder.FolderType) : e.NewValue;
            if (selected is not TreeViewItem { Tag: string tag } item)
            {
                return;
            }

            try
            {
                MainContent.Content = GetPanel(tag, item);
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private FrameworkElement GetPanel(string tag, TreeViewItem item)
        {
            switch (tag)
            {
                case "Dashboard":
                    DashboardView.UpdateTasks();
                    DashboardView.CalculateChartsAndOrders();
                    return DashboardView;
                case "Items.Active":
                    Items.FilterFolder(Items.ActiveItems.dgListings, ManageData.GetSelectedCustomFolderId(ItemStatusCodeType.Active));
                    return Items.ActiveItems;
                case "Items.Scheduled":
                    return Items.ScheduledItems;
                case "Items.Sold":
                    return Items.SoldItems;
                case "Items.Unsold":
                    return Items.UnsoldItems;
                case "Items.Local.Draft":
                    Items.FilterFolder(Items.DraftItems.dgListings, ManageData.GetSelectedCustomFolderId(ItemStatusCodeType.Draft));
                    return Items.DraftItems;
                case "Items.Local.Queue":
                case "Items.Local.Queue.WaitingForUpload":
                case "Items.Local.Queue.Error":
                case "Items.Local.Queue.Success":
                    Items.QueueItems.HandleFolderChange(tag);
                    Items.FilterFolder(Items.QueueItems.dgListings, ManageData.GetSelectedCustomFolderId(ItemStatusCodeType.Draft));
                    return Items.QueueItems;
                case "Items.Sync":
                    return Items.SyncItemsDashboard;
                case "Items.Sync.Draft":
                    return Items.SyncDraftItems;
                case "Items.Sync.Queue":
                    return Items.SyncQueueItems;
                case "Items.Sync.Scheduled":
                    return Items.SyncScheduledItems;
                case "Orders":
                    Orders.RemoveFilters();
                    return Orders;
                case "Orders.AwaitingShipment":
                    Orders.ShowAwaitingShipment();
                    return Orders;
                case "Orders.BestOffers":
                    BestOffersView.LoadBestOffers();
                    return BestOffersView;
                case "Messages":
                    return Messages;
                case "Administration.Feedback":
                    FeedbackService.LoadFeedbackList();
                    return FeedbackView;
                case "Administration.Store":
                    StoreView.ShowStore();
                    return StoreView;
                case "Administration.Campaigns":
                    CampaignsView.LoadCampaigns();
                    return CampaignsView;
                case "Administration.Promotions":
                    PromotionsView.LoadPromotions();
                    return PromotionsView;
                case "Administration.Apps":
                    return AppsView;
                case "Help":
                    HelpView.InitView();
                    return HelpView;
                default:
                    PlaceholderView.Text = item.Header?.ToString();
                    return PlaceholderView;
            }
        }
        #endregion

        #region Methods used by other views
        /// <summary>
        /// The web view of the help pages draws above every WPF element, so it is hidden while a
        /// dialog is shown over the main window.
        /// </summary>
        public void HideHTMLPreview(bool hide)
        {
            HelpView.Visibility = hide ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Shows the user's task list; ticking a task marks it done. The list is saved with the
        /// settings when the window closes.
        /// </summary>
        public void ShowTasks()
        {
            SettingsHelper.Settings.GlobalSettings.Tasks ??= new List<UserTaskType>();

            var tasks = new ListBox { Margin = new Thickness(10) };
            var newTask = new TextBox { Margin = new Thickness(10, 0, 5, 10), MinWidth = 250 };
            var addTask = new Button { Content = "+", Margin = new Thickness(0, 0, 10, 10), MinWidth = 30 };

            void Refresh()
            {
                tasks.Items.Clear();
                foreach (UserTaskType task in SettingsHelper.Settings.GlobalSettings.Tasks)
                {
                    var checkBox = new CheckBox { Content = task.Text, IsChecked = task.Done == true };
                    checkBox.Click += (s, e) => task.Done = checkBox.IsChecked == true;
                    tasks.Items.Add(checkBox);
                }
            }

            addTask.Click += (s, e) =>
            {
                if (string.IsNullOrWhiteSpace(newTask.Text))
                {
                    return;
                }

                SettingsHelper.Settings.GlobalSettings.Tasks.Add(new UserTaskType { Text = newTask.Text.Trim(), Done = false });
                newTask.Text = string.Empty;
                Refresh();
            };

            Refresh();

            var addPanel = new DockPanel();
            DockPanel.SetDock(addTask, Dock.Right);
            addPanel.Children.Add(addTask);
            addPanel.Children.Add(newTask);

            var content = new DockPanel();
            DockPanel.SetDock(addPanel, Dock.Bottom);
            content.Children.Add(addPanel);
            content.Children.Add(tasks);

            var window = new MetroWindow
            {
                Title = ManageData.FindResource("tasks"),
                Owner = this,
                Width = 400,
                Height = 450,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Content = content
            };

            window.Closed += (s, e) =>
            {
                SettingsHelper.Settings.Save();
                DashboardView.UpdateTasks();
            };

            window.ShowDialog();
        }

        /// <summary>
        /// Shows the current account's lists; the panels bound to the replaced user and account are
        /// built anew. A signed-in user's sync lists, which LoadItems empties, are fetched again.
        /// </summary>
        public void ShowAccount()
        {
            ItemService.LoadItems();
            if (SettingsHelper.Settings.GlobalSettings.LoggedIn)
            {
                _ = NotificationService.RunShowingErrors(() => ItemService.SynchronizeSyncItems(true));
            }

            DashboardView.TransitionTimer?.Stop();
            CreateAccountPanels();
            MainWindow_Loaded(this, null);
            MainContent.Content = DashboardView;
        }

        /// <summary>
        /// The panels bound to the user and account, built at the start and for each account shown.
        /// </summary>
        private void CreateAccountPanels()
        {
            DashboardView = new Dashboard();
            FeedbackView = new Feedback();
            BestOffersView = new BestOffers();
            CampaignsView = new Campaigns();
            PromotionsView = new Promotions();
            StoreView = new StoreView();
            AppsView = new AppsView();
        }
        #endregion

        #region Menu
        /// <summary>
        /// Opens a window of the menu as a dialog of the main window.
        /// </summary>
        private void ShowDialogOf(Func<Window> create)
        {
            try
            {
                Window window = create();
                window.Owner = this;
                window.ShowDialog();
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(this, ex.Message);
            }
        }

        /// <summary>
        /// Also the "new item" entry of the item lists' context menus.
        /// </summary>
        public void NewItem_Click(object sender, RoutedEventArgs e)
        {
            ShowDialogOf(() => new ManageItem());
        }

        private void CatalogSearch_Click(object sender, RoutedEventArgs e)
        {
            ShowDialogOf(() => new CatalogSearch());
        }

        private void Tasks_Click(object sender, RoutedEventArgs e)
        {
            ShowTasks();
        }

        /// <summary>
        /// Shows a child window over the main window; a failure is reported.
        /// </summary>
        private async void ShowChildWindowOf(Func<ChildWindow> create)
        {
            try
            {
                await ManageData.ShowChildWindowAsync(this, create());
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private void CsvLogs_Click(object sender, RoutedEventArgs e)
        {
            ShowChildWindowOf(() => new ShowCSVLogsChildWindow());
        }

        private void ScheduledCsvExports_Click(object sender, RoutedEventArgs e)
        {
            ShowChildWindowOf(() => new ScheduledCSVExportsChildWindow());
        }

        private void CsvImport_Click(object sender, RoutedEventArgs e)
        {
            ShowDialogOf(() => new CsvImport());
        }

        private void Backup_Click(object sender, RoutedEventArgs e)
        {
            ShowDialogOf(() => new BackupRestore(true, null));
        }

        private void Restore_Click(object sender, RoutedEventArgs e)
        {
            ShowDialogOf(() => new BackupRestore(false, null));
        }

        /// <summary>
        /// Logs the user out (drafts and the upload queue stay), shows the lists of the now empty
        /// account and offers the sign-in again.
        /// </summary>
        private async void Logout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The account is emptied first, so the logout's settings save writes no account row back.
                UserData.AccountInformation = new ConnectedAccountInformation();
                ManageData.UserLogout();
                ShowAccount();
                await App.SignIn();
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// The next synchronisation of every stored account starts from the beginning.
        /// </summary>
        private void ResetSyncData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ManageData.ResetAccountSynchronizationData();
                // The account in memory takes the reset values too, or the next save writes the old ones back.
                SettingsHelper.Settings.AccountSettings.AccountFirstStart = true;
                UserData.AccountInformation.ItemUpdateTime = new DateTime(2016, 9, 15);
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Resets the settings group named by the menu item's Tag to its defaults; each reset saves
        /// the settings.
        /// </summary>
        private void ResetSettings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Settings settings = SettingsHelper.Settings;
                switch ((sender as MenuItem)?.Tag)
                {
                    case "MngItemSettings": settings.ResetMngItemSettings(); break;
                    case "AccountSettings": settings.ResetAccountSettings(); break;
                    case "ViewSettings": settings.ResetViewSettings(); break;
                    case "TemplatesSettings": settings.ResetTemplatesSettings(); break;
                    case "ImportExportSettings": settings.ResetImportExportSettings(); break;
                    case "DataGridSettings": settings.ResetDataGridSettings(); break;
                }
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private void HelpPages_Click(object sender, RoutedEventArgs e)
        {
            Navigation.TviHelp.IsSelected = true;
        }

        /// <summary>
        /// Shows the client's changelog from the back-end, each version as in the update window.
        /// </summary>
        private async void Changelog_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var changelog = await ManageData.GetChangelog() ?? new List<ClientChangelogType>();
                new HTMLPreviewWindow("<html><head><meta charset=\"utf-8\"/></head><body style=\"padding: 10px;\">" +
                    string.Concat(changelog.Select(x => $"<h2>Update {x.Header}</h2>\n{x.Body}<hr>")) + "</body></html>", 0.85)
                {
                    Title = "Changelog",
                    Owner = this
                }.Show();
            }
            catch (System.Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(this, ex.Message);
            }
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            ShowDialogOf(() => new AboutWindow());
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}

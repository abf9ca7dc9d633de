using rensatro.Models;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.DB;
using rensatro.Services.Http.Ebay.Request;
using rensatro.ViewModels;
using rensatro.Views.Login;
using rensatro.Views.Others;
using Sentry;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;

namespace rensatro;


public partial class App : Application
    {

        #region Properties
        /// <summary>
        /// Shared static references that other classes read without locks. MainWindow is compared
        /// by reference in the dialog helpers to choose which HTML view to hide.
        /// </summary>
        public static SynchronizeViewModel SyncWindow { get; set; }
        public static MainWindow MainWindow { get; set; }
        public static Process UpdateToolProcess { get; set; }
        /// <summary>
        /// Flag read elsewhere to decide whether exception capture is active.
        /// </summary>
        public static bool ExceptionCaptureActive { get; set; }

        public const string ApplicationName = "rensatro";
        public static ProductionCode Production { get; set; } = ProductionCode.PRODUCTION;
        /// <summary>
        /// The setup installs under Program Files; anywhere else the program runs as the portable exe.
        /// </summary>
        public static bool IsPortable { get; } = !AppContext.BaseDirectory.StartsWith(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), StringComparison.OrdinalIgnoreCase);
        #endregion

        #region Methods
        public static bool IsARMCPU()
        {
            return RuntimeInformation.OSArchitecture == Architecture.Arm64;
        }

        /// <summary>
        /// The error hook: writes the exception to the debug log and hands it to Sentry while
        /// capture is active. With no DSN set Sentry sends nothing.
        /// </summary>
        public static void CaptureException(Exception ex)
        {
            Debug.WriteLine(ex);
            if (ExceptionCaptureActive)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ExceptionCaptureActive = true;
            DispatcherUnhandledException += (s, args) => CaptureException(args.Exception);

            LoadStoredData();

            MainWindow = new MainWindow();
            Current.MainWindow = MainWindow;
            MainWindow.Loaded += MainWindow_Loaded;
            MainWindow.Show();
        }

        /// <summary>
        /// Once the main window is up: the user signs in (or renews an expired session), then the
        /// session, subscription, accounts and listing templates are refreshed, and a client update
        /// the back-end offers opens the update window.
        /// </summary>
        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow.Loaded -= MainWindow_Loaded;

                await SignIn();

                ClientUpdateType update = await ManageData.CheckClientUpdate();
                if (!string.IsNullOrEmpty(update?.Version))
                {
                    new UpdateWindow(update) { Owner = MainWindow }.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                CaptureException(ex);
            }
        }

        /// <summary>
        /// Opens the sign-in when no user is signed in or the back-end session has expired; then a
        /// signed-in user's subscription (with the client version), client information, connected
        /// accounts, eBay token state, templates and the account's eBay data are fetched again.
        /// After a first sign-in the user's main account and its items are loaded and the main
        /// window shows them; the sync items and the eBay details of the account's site are loaded.
        /// </summary>
        public static async Task SignIn()
        {
            bool firstSignIn = !SettingsHelper.Settings.GlobalSettings.LoggedIn;
            if (firstSignIn || UserData.UserInformation.RensatroTokenExpirationTime < DateTime.Now)
            {
                new SignInWindow { Owner = MainWindow }.ShowDialog();
            }

            if (!SettingsHelper.Settings.GlobalSettings.LoggedIn)
            {
                return;
            }

            await ManageData.Client.InitUserSubscription(true);
            await ManageData.Client.InitClientInformation(false, false, true);
            await ManageData.Client.UpdateConnectedAccounts();
            if (firstSignIn)
            {
                LoadAccount();
                MainWindow.ShowAccount();
            }
            else
            {
                // The sync lists are kept on the server only; ShowAccount fetches them after a first sign-in.
                await NotificationService.RunShowingErrors(() => ItemService.SynchronizeSyncItems(true));
            }

            // The eBay details of the account's site (sites, payment options, shipping services,
            // categories), which the orders, best offers and item windows read.
            await Task.Run(() => ManageData.EbayDetails.InitEbayDetails());
            await ManageData.Client.UpdateEbayTokenDetails();
            await TemplateService.SynchronizeTemplates();

            // The account's eBay data (user, store, seller dashboard), and whether it lists with
            // business policies.
            await UserData.AccountInformation.AccountData.UpdateAccountData();
            SettingsHelper.Settings.AccountSettings.BusinessPolicies = (await new GetOptedInProgramsRequest(
                new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID)).Execute()).UseBusinessPolicies;
            SettingsHelper.Settings.Save();
        }

        /// <summary>
        /// Opens the databases (creating their tables on the first start) and loads the stored
        /// settings, the stored user with the main eBay account and its settings, and the account's
        /// local items. A failure leaves the defaults in place, so the program still starts.
        /// </summary>
        private static void LoadStoredData()
        {
            try
            {
                Database.NewConnection(DataBaseCodeType.Data).Dispose();
                Database.NewConnection(DataBaseCodeType.Rensatro).Dispose();

                SettingsHelper.Settings = ManageData.Core.GetSettings();

                var user = ManageData.Core.GetUserInformation(SettingsHelper.Settings.GlobalSettings.LoggedIn);
                if (user != null)
                {
                    UserData.UserInformation = user;
                }

                LoadAccount();

                ItemService.LoadItems();
            }
            catch (Exception ex)
            {
                CaptureException(ex);
            }
        }

        /// <summary>
        /// Loads the stored user's main eBay account and its settings.
        /// </summary>
        private static void LoadAccount()
        {
            var (account, accountSettings) = ManageData.Core.GetAccountInformation(UserData.UserInformation.UserID);
            if (account != null)
            {
                UserData.AccountInformation = account;
            }
            if (accountSettings != null)
            {
                SettingsHelper.Settings.AccountSettings = accountSettings;
            }
        }
        #endregion




    }

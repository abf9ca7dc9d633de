/*
 * Gathers the static helpers the windows share. It holds the eBay details, client data and core
 * data objects, wraps eBay uploads and back-end update requests, reads string resources, and shows
 * dialogs and child windows. The dialog helpers hide the HTML preview of the main window or of an
 * item window while they are open and restore it afterwards. The cache helpers work directly on
 * the two SQLite databases. UserLogout also resets the settings and user state that App.SignIn
 * checks, so the next sign-in runs as a first sign-in. The eBay requests take their site ID from
 * SettingsHelper and their account ID from UserData, so those must be loaded first.
 */
using rensatro.Models;
using rensatro.Models.Images;
using rensatro.Services.Http;
using rensatro.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using rensatro.Views.Item.ManageItems;
using MahApps.Metro.Controls;
using rensatro.Models.Ebay;
using Sentry;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using MahApps.Metro.SimpleChildWindow;
using rensatro.Services.DB;
using rensatro.Services.Templates;
using rensatro.Services.Data;
using Microsoft.Data.Sqlite;
using rensatro.Services.Ebay;
using rensatro.Models.Ebay.Media;
using rensatro.ViewModels;
namespace rensatro.Services.Data;

    public static class ManageData
    {
        #region Constructors

        /// <summary>
        /// Creates the three shared helpers once, before any member of ManageData is first used, so
        /// Client, Core and EbayDetails start out non-null.
        /// </summary>
        static ManageData()
        {
            EbayDetails = new EbayDetails();
            Client = new ManageClientData();
            Core = new ManageCoreData();
        }
        #endregion

        #region Properties
        
        public static EbayDetails EbayDetails { get; set; }

        public static ManageClientData Client { get; set; }
        public static ManageCoreData Core { get; set; }
        #endregion

        #region Methods

        /// <summary>
        ///   Uploads images to the eBay file exchange server.
        /// </summary>
        /// <param name="images">The images to upload.</param>
        /// <param name="cancelRequest">The <see cref="CancellationTokenSource"/> that stops the upload request.</param>
        /// <returns>The uploaded image urls.</returns>
        public static async Task<List<Models.Images.ImageType>> UploadImagesToEbayServer(List<Models.Images.ImageType> images, CancellationTokenSource cancelRequest = null)
        {
            // The request context is built at call time from the current site and account, so an
            // account switched later applies to the next upload only.
            var eBayRequestContext = new Services.Http.Ebay.Request.RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);
            var uploadRequest = new Services.Http.Ebay.Request.UploadSiteHostedPicturesRequest(eBayRequestContext)
            {
                CancelRequest = cancelRequest
            };

            var result = await uploadRequest.Execute(images);
            return result.Images;
        }

        /// <summary>
        ///   Create the product document.
        /// </summary>
        /// <param name="document">The document to upload.</param>
        /// <returns>The uploaded document.</returns>
        public static async Task<Document> CreateProductDocument(Document document)
        {
            var eBayRequestContext = new Services.Http.Ebay.Request.RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);

            // Two requests run in order: the first registers the document and yields its
            // DocumentID, and the second uploads the file at document.Path under that ID. The
            // returned Document comes from the upload response, not from the argument.
            var createRequestData = new Services.Http.Ebay.Request.CreateDocumentRequest(eBayRequestContext);
            var createRequestResult = await createRequestData.Execute(document);

            var uploadRequest = new Services.Http.Ebay.Request.UploadDocumentRequest(eBayRequestContext);
            var result = await uploadRequest.Execute(createRequestResult.Document.DocumentID, document.Path);

            return result.Document;
        }


        /// <summary>
        ///     Checks if a new client version is available
        /// </summary>
        /// <returns>The update information.</returns>
        public static async Task<ClientUpdateType> CheckClientUpdate()
        {
            // The query sends the running assembly's version as cv and the language as lang: de
            // when the settings are German, en for any other language. Failures are reported and
            // turned into an empty ClientUpdateType. App.MainWindow_Loaded opens the update window
            // only for a non-empty Version, so a failed check, like a null result, shows nothing.
            try
            {
                (var success, ClientUpdateType result) = await ApiClient.SendRequest<ClientUpdateType>(
                                                                 new RequestResource("/v2/updates/client")
                                                                 {
                                                                     CTID = false,
                                                                     Bearer = false,
                                                                     QueryParams =
                                                                     {
                                                                         ["cv"] = Assembly
                                                                                  .GetExecutingAssembly()
                                                                                  .GetName()
                                                                                  .Version.ToString(),
                                                                         ["lang"] = SettingsHelper.Settings.GlobalSettings.IsGerman() ? "de" : "en"
                                                                     }
                                                                 });
                // CleanVersion runs on the result before it is returned; a null result skips it
                // and is returned as null.
                result?.CleanVersion();
                return result;
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
            }

            return new ClientUpdateType();
        }

        /// <summary>
        ///     Gets the data for the client changelog
        /// </summary>
        /// <returns>A list with the changelog.</returns>
        public static async Task<List<ClientChangelogType>> GetChangelog()
        {
            (bool success, List<ClientChangelogType> result) = await ApiClient.SendRequest<List<ClientChangelogType>>(
                                                                    new RequestResource("/v2/updates/client/changelog")
                                                                    {
                                                                        CTID = false,
                                                                        Bearer = false,
                                                                        QueryParams =
                                                                        {
                                                                            ["lang"] = SettingsHelper.Settings.GlobalSettings.IsGerman()
                                                                                           ? "de"
                                                                                           : "en"
                                                                        }
                                                                    });
            
            
            return result;
        }

        
        /// <summary>
        ///     Finds a ressource in the current app with a certain key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The ressource if found, null otherwise.</returns>
        public static string FindResource(string key)
        {
            try
            {
                // The cast throws both when the key is missing and when the resource isn't a
                // string; both cases land in the catch.
                return (string)Application.Current.FindResource(key);
            }
            catch (Exception exception)
            {
                // Only failures with a key are reported, with the key attached under "Key" in the
                // exception's Data so the report names the missing resource.
                if (key != null)
                {
                    exception.Data.Add("Key",key);
                    App.CaptureException(exception);
                }
            }

            // Any failed lookup returns the text MissingResource, so callers get a string they can
            // show instead of an exception.
            return "MissingResource";
        }

        /// <summary>
        ///   Generate a UniqueID.
        /// </summary>
        /// <returns>UniqueID as <see cref="string"/>.</returns>
        public static string GenerateUniqueID()
        {
            // The N format gives 32 lowercase hex digits with no hyphens or braces.
            return Guid.NewGuid().ToString("N");
        }


        #region Ebay

        /// <summary>
        /// Get first error message (if exists).
        /// </summary>
        /// <param name="errors">list of errors</param>
        /// <param name="returnNull">if true return null else we return generic message</param>
        /// <returns>error message as <see cref="string"/>.</returns>
        public static string GetFirstEbayErrorMessage(List<ErrorType> errors , bool returnNull = false)
        {
            if (errors != null)
            {
                foreach (ErrorType error in errors)
                {
                    // Only entries with SeverityCode Error count, so warnings ahead of them are
                    // skipped. The first such entry wins, with LongMessage preferred and
                    // ShortMessage used when LongMessage is null.
                    if (error.SeverityCode == "Error")
                    {
                        return error.LongMessage ?? error.ShortMessage;
                    }
                }
            }

            // With no errors list, or no Error entry in it, returnNull chooses between null and
            // the localized generic message.
            if (returnNull)
            {
                return null;
            }

            return FindResource("somethingwentwrong");
        }
        #endregion

        /// <summary>
        /// Returns the ID of the custom folder selected in the main window's navigation tree when
        /// that folder fits the item status. Otherwise it returns null, including when the
        /// selection isn't a custom folder. Example: with the Favorites folder selected, Active
        /// gives its FolderID while Draft gives null.
        /// </summary>
        public static long? GetSelectedCustomFolderId(ItemStatusCodeType itemStatus)
        {
            if (App.MainWindow.Navigation.NavigationTree.SelectedItem is CustomItemFolder)
            {
                var selectedFolder = App.MainWindow.Navigation.NavigationTree.SelectedItem as CustomItemFolder;

                if (itemStatus == ItemStatusCodeType.Active)
                {
                    if (selectedFolder.FolderType == CustomItemFolderType.CustomFolderActive ||
                        selectedFolder.FolderType == CustomItemFolderType.Favorites)
                    {
                        return selectedFolder.FolderID;
                    }
                }
                else if (itemStatus == ItemStatusCodeType.Draft)
                {
                    // Draft items fit draft, queue and account folders, while Active items fit
                    // only active folders and Favorites.
                    if (selectedFolder.FolderType == CustomItemFolderType.CustomFolderDraft || selectedFolder.FolderType == CustomItemFolderType.CustomFolderQueue ||
                        selectedFolder.FolderType == CustomItemFolderType.CustomFolderAccount)
                    {
                        return selectedFolder.FolderID;
                    }
                }
                // Statuses other than Active and Draft end here, as do folder types that don't fit
                // the status.
                return null;
            }
            return null;
        }

        #region UI


        public static async void BringWindowToTop(MetroWindow window)
        {
            // The method is async void, so callers can't await it; the call returns at this delay
            // and the window is shown and raised after it. Window members are touched after the
            // delay, so the method has to be called on the window's thread.
            await Task.Delay(100);

            if (!window.IsVisible)
            {
                window.Show();
            }

            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
            // Setting Topmost and clearing it again raises the window above the others without
            // leaving it pinned on top.
            window.Topmost = true;  // important
            window.Topmost = false; // important
            window.Focus();         // important
        }

        /// <summary>
        /// Finds the visual child by provided name.
        /// </summary>
        /// <typeparam name="T">specific type to search</typeparam>
        /// <param name="parent">The parent make the search.</param>
        /// <param name="name">The name.</param>
        /// <returns>T result or null</returns>
        public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Depth-first: each child's Name is checked before its own children are searched, and
            // the first match in that order ends the search.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // A match whose element is not a T yields null and stops the search at that point.
                if ((child.GetValue(FrameworkElement.NameProperty) as string) == name) return child as T;
                T result = FindVisualChildByName<T>(child, name);
                if (result != null) return result;
            }
            return null;
        }

        /// <summary>
        /// Restore window position.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="max">Is main window maximized</param>
        /// <param name="top">Window top possition</param>
        /// <param name="left">Window left possition</param>
        /// <param name="height">Window height</param>
        /// <param name="width">Window width</param>
        public static void RestoreWindowPosition(MetroWindow window, bool max, double top, double left, double height, double width)
        {
            try
            {
                // Top and Left are applied first in every case; only the size depends on max and
                // on the stored height.
                window.Top = top;
                window.Left = left;
                if (max)
                {
                    window.WindowState = WindowState.Maximized;
                }
                else
                {
                    // A height of 0 skips the stored size, width included, and falls through to
                    // the small-screen check below.
                    if (height != 0)
                    {
                        window.Height = height;
                        window.Width = width;

                        // If either stored side is larger than the work area, both sides are set
                        // to the work area less 20. Example: with a work area of 1920 x 1040 and a
                        // stored size of 1600 x 1100, the height doesn't fit, so the window
                        // becomes 1900 x 1020.
                        if (SystemParameters.WorkArea.Width < window.Width || SystemParameters.WorkArea.Height < window.Height)
                        {
                            window.Height = SystemParameters.WorkArea.Height - 20;
                            window.Width = SystemParameters.WorkArea.Width - 20;
                        }
                    }
                    else if (SystemParameters.WorkArea.Width < 1200 || SystemParameters.WorkArea.Height < 900)
                    {
                        // Without a stored size, a work area narrower than 1200 or lower than 900
                        // gives the window the work area size less 20, and the window is
                        // maximized. On a larger work area the window keeps the size it already
                        // has.
                        window.Height = SystemParameters.WorkArea.Height - 20;
                        window.Width = SystemParameters.WorkArea.Width - 20;
                        window.WindowState = WindowState.Maximized;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Start a process with shell execution.
        /// </summary>
        /// <param name="fileName">The file to start.</param>
        /// <param name="args">The arguments.</param>
        public static void StartProcess(string fileName, string args = null)
        {
            try
            {
                // UseShellExecute lets the system open fileName with its associated program, so a
                // URL or a document works as well as an executable. Failures, such as a missing
                // file, are reported and not rethrown.
                Process.Start(new ProcessStartInfo( fileName, args){UseShellExecute = true});
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
            }
        }

        public static string SelectFile()
        {
            try
            {
                // A stored directory that no longer exists falls back to the desktop, so the
                // dialog opens in a folder that exists.
                if (!Directory.Exists(SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath))
                {
                    SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }

                var fileDialog = new System.Windows.Forms.OpenFileDialog
                {
                    Multiselect = true,
                    InitialDirectory = SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath,
                    FilterIndex = 2,
                    RestoreDirectory = true,
                    Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG;*.TIF;*.JPEG,*.WEBP,*.PDF)|*.BMP;*.JPG;*.GIF;*.PNG;*.TIF;*.JPEG;*.WEBP;*.PDF"
                };

                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The directory is saved only when it changed, so the settings aren't written
                    // on every pick. With several files selected, FileName is the first of them,
                    // and only that path is returned.
                    if (SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath != Path.GetDirectoryName(fileDialog.FileName))
                    {
                        SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath = Path.GetDirectoryName(fileDialog.FileName);
                        SettingsHelper.Settings.Save();
                    }

                    return fileDialog.FileName;
                }
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
            }

            // Cancelling the dialog, or any failure, returns null.
            return null;
        }


        #region Dialogs
        
        /// <summary>
        /// Shows common error message.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="message">Custom message</param>
        public static async void ShowErrorMessage(MetroWindow window, string message = null)
        {
            // Wrapper for callers that don't await; the dialog's result is discarded.
            await ShowErrorMessageAsync(window, message);
        }

        /// <summary>
        /// Shows common error message.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="message">Custom message</param>
        public static async Task ShowErrorMessageAsync(MetroWindow window, string message = null)
        {
            // A null message shows the localized generic text, under the localized error title,
            // with a single OK button.
            message ??= FindResource("somethingwentwrong");

            await ShowMessageDialogAsync(window, FindResource("error"), message, "OK");
        }

        /// <summary>
        /// Shows the affirm dialog.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="affirmativeButtonText">The affirmative button text.</param>
        public static async void ShowMessageDialog(MetroWindow window, string title, string message, string affirmativeButtonText = "OK")
        {
            await ShowMessageDialogAsync(window, title, message, affirmativeButtonText);
        }

        /// <summary>
        /// Shows an affirm/cancel dialog.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="affirmativeText">The affirmative text.</param>
        /// <param name="cancelText">The cancel text.</param>
        public static async Task<MessageDialogResult> ShowMessageDialogAsync(MetroWindow window, string title, string message, string affirmativeText = "OK", string cancelText = null)
        {
            // Only one dialog at a time: if one is already open, the call returns Canceled
            // without showing anything, and the preview stays as the open dialog left it.
            if (window?.IsAnyDialogOpen == true)
            {
                return MessageDialogResult.Canceled;
            }

            try
            {
                // The HTML preview is hidden while the dialog is shown and restored in finally.
                // This holds even on a failure.
                if (window == App.MainWindow)
                {
                    App.MainWindow.HideHTMLPreview(true);
                }
                else
                {
                    (window as ManageItem)?.HideHTMLView(true);
                }

                var opt = new MetroDialogSettings
                {
                    ColorScheme = MetroDialogColorScheme.Accented,
                    AnimateHide = false,
                    AnimateShow = false,
                    AffirmativeButtonText = affirmativeText,
                    NegativeButtonText = cancelText
                };
                var type = MessageDialogStyle.Affirmative;

                // A cancel button is added only when cancelText is given; otherwise the dialog
                // shows a single affirmative button.
                if (cancelText != null)
                {
                    type = MessageDialogStyle.AffirmativeAndNegative;
                }

                // Dispatcher.Invoke runs the lambda on the UI thread and returns its unfinished
                // Task, which is then awaited, so the dialog result comes back through it.
                return await Application.Current.Dispatcher.Invoke(async () =>
                {
                    if (window == null)
                    {
                        // A null window shows nothing and counts as Negative.
                        return MessageDialogResult.Negative;
                    }

                    return await DialogManager.ShowMessageAsync(window, title, message, type, opt);
                });
            }
            catch (Exception)
            {
                // A failure while showing the dialog is not reported and reads as Negative, the
                // same result as the negative button.
                return MessageDialogResult.Negative;
            }
            finally
            {
                if (window == App.MainWindow)
                {
                    App.MainWindow.HideHTMLPreview(false);
                }
                else
                {
                    (window as ManageItem)?.HideHTMLView(false);
                }
            }

        }

        /// <summary>
        /// Shows the child window.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="dialog">The dialog.</param>
        public static async Task ShowChildWindowAsync(MetroWindow window, ChildWindow dialog)
        {

            // The object overload discards the child window's result.
            await ShowChildWindowAsync<object>(window, dialog);
        }

        /// <summary>
        /// Shows the child window.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="dialog">The dialog.</param>
        public static async Task<T> ShowChildWindowAsync<T>(MetroWindow window, ChildWindow dialog)
        {
            try
            {
                if (window == App.MainWindow)
                {
                    App.MainWindow.HideHTMLPreview(true);
                }
                else
                {
                    (window as ManageItem)?.HideHTMLView(true);
                }

                // The child window is hosted in the grid named LayoutRoot when the window's visual
                // tree has one; otherwise the overload without a container is used.
                Grid grid = FindVisualChildByName<Grid>(window, "LayoutRoot");

                if (grid != null)
                {
                    return await ChildWindowManager.ShowChildWindowAsync<T>(window, dialog, grid);
                }

                return await ChildWindowManager.ShowChildWindowAsync<T>(window, dialog);
            }
            catch (Exception e)
            {
                App.CaptureException(e);
            }
            finally
            {
                if (window == App.MainWindow)
                {
                    App.MainWindow.HideHTMLPreview(false);
                }
                else
                {
                    (window as ManageItem)?.HideHTMLView(false);
                }
            }

            // This line is reached only after a failure, which is reported; callers then get
            // default(T), which is null for reference types.
            return default(T);
        }


        #endregion
        #endregion

        #region Clear Cache

        /// <summary>
        ///     Resets the main account account synchronization data.
        /// </summary>
        public static void ResetAccountSynchronizationData()
        {
            // The update runs in a transaction, so it is applied in full or rolled back in full.
            using (SqliteConnection rensatroConnection = Database.NewConnection(DataBaseCodeType.Rensatro))
            {
                using (SqliteTransaction rensatroTransaction = rensatroConnection.BeginTransaction())
                {
                    try
                    {
                        using (SqliteCommand command = rensatroConnection.CreateCommand())
                        {
                            // The statement has no WHERE, so every ebay_account row is changed. In
                            // account_settings, accountFirstStart is switched from false to true
                            // by plain text replacement, and item_time is set to the same fixed
                            // value. The replacement matches only the exact text with no spaces
                            // around the colon, so settings stored in another form stay unchanged.
                            command.CommandText = "UPDATE ebay_account SET account_settings = REPLACE(account_settings, '\"accountFirstStart\":false', '\"accountFirstStart\":true'), item_time = @Time";
                            command.Parameters.AddWithValue("@Time", new DateTime(2016, 9, 15));
                            command.ExecuteNonQuery();

                            rensatroTransaction.Commit();
                        }
                    }
                    catch (Exception)
                    {
                        // On a failure the transaction is rolled back and the method returns
                        // normally.
                        rensatroTransaction.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Signs the user out in two guarded phases: first the local databases are purged, then the
        /// in-memory and stored settings are reset. Each phase has its own try, so a database
        /// failure still lets the settings reset run.
        /// </summary>
        public static void UserLogout()
        {
            try
            {
                // Each database is opened only when its file exists in the caching directory.
                if (File.Exists(Services.Caching.DatabasePath + @"\data.db"))
                {
                    using (SqliteConnection data = Database.NewConnection(DataBaseCodeType.Data))
                    {
                        using (SqliteCommand command = data.CreateCommand())
                        {
                            // Drafts and queued items stay; every other item row is deleted.
                            command.CommandText = "DELETE FROM item WHERE item_status NOT IN ('Draft', 'Queue');";
                            command.ExecuteNonQuery();
                        }
                    }
                }

                if (File.Exists(Services.Caching.DatabasePath + @"\rensatro.db"))
                {
                    using (SqliteConnection rensatro = Database.NewConnection(DataBaseCodeType.Rensatro))
                    {
                        using (SqliteCommand command = rensatro.CreateCommand())
                        {
                            command.CommandText = "PRAGMA foreign_keys=ON;";
                            command.ExecuteNonQuery();

                            // Every user row except the one with user_id '0' is removed.
                            command.CommandText = "DELETE FROM user WHERE user_id != '0';";
                            command.ExecuteNonQuery();
                            // The user-id tag is removed from the Sentry scope, so later reports
                            // are no longer tagged with the signed-out user.
                            SentrySdk.ConfigureScope(scope =>
                            {
                                scope.UnsetTag("user-id");
                            });
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
            }

            try
            {
                // With LoggedIn false, App.SignIn treats the next sign-in as a first one: it opens
                // the sign-in window and, once signed in, loads the account and shows it in the
                // main window.
                SettingsHelper.Settings.GlobalSettings.LoggedIn = false;
                SettingsHelper.Settings.GlobalSettings.FirstStart = true;
                SettingsHelper.Settings.AccountSettings = new AccountSettings();
                UserData.UserInformation = new UserInformation();
                // Only AccountData is replaced; AccountInformation itself, with its account ID,
                // stays as it is here.
                UserData.AccountInformation.AccountData = new AccountData();
                SettingsHelper.Settings.Save();
                TemplateService.ClearTemplates();
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
            }
        }
        #endregion
        #endregion
    }

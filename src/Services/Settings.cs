/*
 * Keeps the user's settings as a group of sections, and each section setter raises
 * PropertyChanged. Save passes the whole object to ManageData.Core.SetSettings and stores account
 * settings through AccountInformation.Save. It then assigns most sections back to themselves so
 * listeners hear about them again. SaveDataGridViews runs on the UI dispatcher and saves the
 * layout of each main-window grid that exists. Each Reset method swaps one section for a new
 * instance and then calls Save, so the Restrict flags also control whether a reset is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows;
using rensatro.Services.Data;
using static rensatro.Services.Data.UserData;
using Newtonsoft.Json;
using rensatro.Models;
using System.Windows.Threading;
using Application = System.Windows.Application;

namespace rensatro.Services
{
    /// <summary>
    /// Holds the user settings and persists them through the data layer.
    /// </summary>
    [Serializable]
    public class Settings : INotifyPropertyChanged
    {
        private MngItemSettings _MngItemSettings;

        /// <summary>
        /// The setter raises PropertyChanged even when the same instance is assigned, and Save's
        /// self-assignments rely on this to notify listeners.
        /// </summary>
        public MngItemSettings MngItemSettings
        {
            get
            {
                return _MngItemSettings;
            }
            set
            {
                _MngItemSettings = value;
                RaisePropertyChanged("MngItemSettings");
            }
        }

        private ViewSettings _ViewSettings;

        public ViewSettings ViewSettings
        {
            get
            {
                return _ViewSettings;
            }
            set
            {
                _ViewSettings = value;
                RaisePropertyChanged("ViewSettings");
            }
        }

        private TemplatesSettings _TemplatesSettings;

        public TemplatesSettings TemplatesSettings
        {
            get
            {
                return _TemplatesSettings;
            }
            set
            {
                _TemplatesSettings = value;
                RaisePropertyChanged("TemplatesSettings");
            }
        }

        private GlobalSettings _GlobalSettings;

        /// <summary>
        /// Stores the Global Settings.
        /// </summary>
        public GlobalSettings GlobalSettings
        {
            get
            {
                return _GlobalSettings;
            }
            set
            {
                _GlobalSettings = value;
                RaisePropertyChanged("GlobalSettings");
            }
        }

        private ImportExportSettings _ImportExportSettings;

        /// <summary>
        /// Stores the Import/Export Settings.
        /// </summary>
        public ImportExportSettings ImportExportSettings
        {
            get
            {
                return _ImportExportSettings;
            }
            set
            {
                _ImportExportSettings = value;
                RaisePropertyChanged("ImportExportSettings");
            }
        }

        private DataGridSettings _DataGridSettings;

        public DataGridSettings DataGridSettings
        {
            get
            {
                return _DataGridSettings;
            }
            set
            {
                _DataGridSettings = value;
                RaisePropertyChanged("DataGridSettings");
            }
        }

        private RensatroBackupSettings _RensatroBackupSettings;

        public RensatroBackupSettings RensatroBackupSettings
        {
            get
            {
                return _RensatroBackupSettings;
            }
            set
            {
                _RensatroBackupSettings = value;
                RaisePropertyChanged("RensatroBackupSettings");
            }
        }

        private AccountSettings _AccountSettings;

        /// <summary>
        /// Left out of the JSON written by SetSettings, so Save stores this section through its own
        /// AccountInformation.Save call with the AccountSettings selector.
        /// </summary>
        [JsonIgnore]
        public AccountSettings AccountSettings
        {
            get
            {
                return _AccountSettings;
            }
            set
            {
                _AccountSettings = value;
                RaisePropertyChanged("AccountSettings");
            }
        }
        /// <summary>
        /// Each section starts as a new instance so nothing is null before settings are loaded; the
        /// PropertyChanged calls here reach no handler because none can subscribe yet.
        /// </summary>
        public Settings()
        {
            MngItemSettings = new MngItemSettings();
            AccountSettings = new AccountSettings();

            ViewSettings = new ViewSettings();

            TemplatesSettings = new TemplatesSettings();

            GlobalSettings = new GlobalSettings();

            ImportExportSettings = new ImportExportSettings();

            DataGridSettings = new DataGridSettings();
            RensatroBackupSettings = new RensatroBackupSettings();
        }

        /// <summary>
        /// When true, Save returns at once, writing nothing and sending no notifications; as a
        /// JsonIgnore member it is not stored with the settings.
        /// </summary>
        [JsonIgnore]
        public bool RestrictSave { get; set; }

        /// <summary>
        /// Gates only SaveDataGridViews; Save ignores it.
        /// </summary>
        [JsonIgnore]
        public bool RestrictGridSave { get; set; }

        /// <summary>
        /// Left out of the JSON output like the other flags, so its value lasts only for the
        /// current session.
        /// </summary>
        [JsonIgnore]
        public bool RestrictFolderSave { get; set; }

        [JsonIgnore]
        public bool StopNotifications { get; set; }

        /// <summary>
        /// The attribute targets the compiler-generated backing field, so [Serializable]
        /// serialization skips the subscribed handlers instead of trying to include them.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call makes this do nothing when no one has subscribed.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Saves all settings.
        /// </summary>
        public void Save()
        {
            try
            {
                // The check comes before any write, so a restricted save leaves both the core
                // settings and the account settings untouched.
                if (RestrictSave) { return; }
                // The core settings are written first; if this throws, the account save and the
                // notifications below are skipped.
                ManageData.Core.SetSettings(this);
                AccountInformation.Save(AccountInformationSelectorCodeType.AccountSettings);
                // Assigning each section to itself raises PropertyChanged for six sections so
                // bound views refresh after a save; DataGridSettings and RensatroBackupSettings
                // are not raised again here.
                GlobalSettings = GlobalSettings;
                MngItemSettings = MngItemSettings;
                AccountSettings = AccountSettings;
                ViewSettings = ViewSettings;
                TemplatesSettings = TemplatesSettings;
                ImportExportSettings = ImportExportSettings;
            }

            catch (Exception e)
            {
                // The exception goes to App.CaptureException and is not rethrown, so the caller
                // gets no sign that the save failed.
                App.CaptureException(e);
            }
        }

        /// <summary>
        /// Saves the layout of each data grid that is loaded.
        /// </summary>
        public void SaveDataGridViews()
        {
            try
            {
                if (RestrictGridSave) { return; }
                // The grids are UI objects, so the work runs through Dispatcher.Invoke; this is
                // synchronous, and a caller on a background thread waits until every grid is
                // saved.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Each grid is reached through a null-conditional chain, so views not yet
                    // created are skipped; if only the Orders view exists, only the Orders layout
                    // is saved.
                    if (App.MainWindow?.Items?.ActiveItems?.dgListings != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.ActiveItems.dgListings,
                            GridTypeCodeType.Active);
                    if (App.MainWindow?.Items?.DraftItems?.dgListings != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.DraftItems.dgListings,
                            GridTypeCodeType.Draft);
                    if (App.MainWindow?.Items?.QueueItems?.dgListings != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.QueueItems.dgListings,
                            GridTypeCodeType.Queue);
                    if (App.MainWindow?.Items?.SoldItems?.dgListings != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.SoldItems.dgListings, GridTypeCodeType.Sold);
                    if (App.MainWindow?.Items?.UnsoldItems?.dgListings != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.UnsoldItems.dgListings,
                            GridTypeCodeType.Unsold);
                    if (App.MainWindow?.Items?.SyncDraftItems?.dgListings != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.SyncDraftItems.dgListings,
                            GridTypeCodeType.SyncDraft);
                    // The sync queue and sync scheduled views expose their grids under different
                    // property names from the listing views, but they are saved the same way under
                    // their own GridTypeCodeType.
                    if (App.MainWindow?.Items?.SyncQueueItems?.DgSyncQueue != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.SyncQueueItems.DgSyncQueue,
                            GridTypeCodeType.SyncQueue);
                    if (App.MainWindow?.Items?.SyncScheduledItems?.DgSyncScheduled != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.SyncScheduledItems.DgSyncScheduled,
                            GridTypeCodeType.SyncScheduled);
                    if (App.MainWindow?.Items?.ScheduledItems?.dgListings != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Items.ScheduledItems.dgListings,
                            GridTypeCodeType.Scheduled); 
                    if (App.MainWindow?.Messages?.dgMessages != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Messages.dgMessages,
                            GridTypeCodeType.Messages);
                    if (App.MainWindow?.Orders?.dgOrders != null)
                        ManageData.Core.SaveGridSettings(App.MainWindow.Orders.dgOrders,
                            GridTypeCodeType.Orders);
                }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reset MngItemSettings to default values
        /// </summary>
        public void ResetMngItemSettings()
        {
            // The new instance raises PropertyChanged before Save runs; with RestrictSave set, the
            // defaults apply in memory but are not written.
            MngItemSettings = new MngItemSettings();
            Save();
        }

        public void ResetAccountSettings()
        {
            // The reset reaches storage through the AccountInformation.Save call inside Save,
            // because this section is not part of the JSON settings.
            AccountSettings = new AccountSettings();
            Save();
        }

        public void ResetViewSettings()
        {
            ViewSettings = new ViewSettings();
            Save();
        }

        public void ResetTemplatesSettings()
        {
            TemplatesSettings = new TemplatesSettings();
            Save();
        }

        public void ResetImportExportSettings()
        {
            ImportExportSettings = new ImportExportSettings();
            Save();
        }

        public void ResetDataGridSettings()
        {
            // Save does not raise a notification for this section again, but the setter has
            // already raised one here.
            DataGridSettings = new DataGridSettings();
            Save();
        }


        /// <summary>
        /// Lets outside code raise PropertyChanged for any name, such as "ViewSettings", without
        /// assigning a section; the name is not checked against the class's properties.
        /// </summary>
        public void ForcePropertyChangedEvent(string id)
        {
            RaisePropertyChanged(id);
        }
    }
}

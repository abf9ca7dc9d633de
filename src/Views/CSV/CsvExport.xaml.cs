/*
 * Lets the user export the given listing or order IDs to a CSV file with a chosen profile, run the
 * export at once or store it as a scheduled operation, and manage the profiles themselves. The
 * constructor keeps the IDs, the grid's kind and its item status, then fills the profile box;
 * choosing a profile proposes a file path, which the file dialog can change. Creating, deleting
 * and importing profiles each change both CSVStore and the in-memory CSVService.CSVProfiles list,
 * then reload the box so it matches that list. A finished or failed export is added to the CSV
 * log, and the window closes only after a successful export or a stored schedule.
 */
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using Notification.Wpf;
using rensatro.Models;
using rensatro.Models.CSV;
using rensatro.Services;
using rensatro.Services.CSV;
using rensatro.Services.Data;
using rensatro.Services.DB;
using rensatro.Services.Utils;
using rensatro.Views.CSV.ChildWindows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.CSV
{
    /// <summary>
    /// Exports the listings or orders of a grid to a CSV file with a chosen profile. Opened by the
    /// grids' export button (DataGridHelper.ExportAsCSV). Each export is added to the CSV log.
    /// </summary>
    public partial class CsvExport : MetroWindow
    {
        #region Properties

        private List<string> IDs { get; set; }

        private CSVSpecificTypeCodeType SpecificType { get; set; }

        private ItemStatusCodeType ItemStatus { get; set; }

        #endregion

        #region Constructor

        public CsvExport(List<string> ids, CSVSpecificTypeCodeType specificType, ItemStatusCodeType itemStatus)
        {
            InitializeComponent();

            IDs = ids;
            SpecificType = specificType;
            ItemStatus = itemStatus;

            // The count shown is the number of IDs passed in, so ids must not be null.
            TbRecordCount.Text = ManageData.FindResource("csvrecordcount").Replace("%COUNT%", ids.Count.ToString());
            LoadProfiles();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Offers the profiles of the grid's kind. Order grids also offer the shipping-label
        /// profiles, which are written from orders as well.
        /// </summary>
        private void LoadProfiles(RensatroCSVProfileType selected = null)
        {
            // For an Order grid the box holds the Order and Shippinglabel profiles; for an Item
            // grid it holds only Item profiles.
            var profiles = CSVService.CSVProfiles.Where(x => x.ProfileSpecific == SpecificType ||
                                                             (SpecificType == CSVSpecificTypeCodeType.Order && x.ProfileSpecific == CSVSpecificTypeCodeType.Shippinglabel)).ToList();

            CbProfiles.ItemsSource = profiles;
            // A given profile wins; otherwise the first profile is chosen. With no matching
            // profile the selection is null, and Export and Delete then do nothing.
            CbProfiles.SelectedItem = selected ?? profiles.FirstOrDefault();
        }

        #endregion

        #region Events

        private void CbProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (CbProfiles.SelectedItem is RensatroCSVProfileType profile)
                {
                    // A null SavePath becomes an empty string, so the path is just the profile's
                    // file path.
                    TbFilePath.Text = System.IO.Path.Combine(profile.SavePath ?? string.Empty, profile.GetFilePath());
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private void SelectFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog opens on the folder and file name of the current path, so accepting
                // it unchanged keeps that path.
                var dialog = new SaveFileDialog
                {
                    Filter = "CSV (*.csv)|*.csv",
                    FileName = System.IO.Path.GetFileName(TbFilePath.Text),
                    InitialDirectory = System.IO.Path.GetDirectoryName(TbFilePath.Text)
                };

                if (dialog.ShowDialog(this) == true)
                {
                    TbFilePath.Text = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Builds a custom profile from the fields checked in the field picker, stores it and
        /// selects it.
        /// </summary>
        private async void NewProfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any kind other than Item, Order included, is offered the order fields.
                var fields = SpecificType == CSVSpecificTypeCodeType.Item ? CSVEngine.ProfileMapping.GetItemFields() : CSVEngine.ProfileMapping.GetOrderFields();
                var picked = await ManageData.ShowChildWindowAsync<List<CSVMappingType>>(this, new AddMappingFieldsChildWindow(fields));

                if (picked == null || !picked.Any())
                {
                    return;
                }

                // The number counts every custom profile of any kind plus one, so with two custom
                // profiles the new one is numbered 3.
                var profile = new RensatroCSVProfileType(CSVProfileTypeCodeType.Custom)
                {
                    ProfileName = ManageData.FindResource("csvcustomprofilename").Replace("%TYPE%", SpecificType.ToString())
                        .Replace("%NUMBER%", (CSVService.CSVProfiles.Count(x => x.ProfileType == CSVProfileTypeCodeType.Custom) + 1).ToString()),
                    Mapping = picked,
                    ProfileSpecific = SpecificType
                };

                // The profile is stored before it joins the list; passing it to LoadProfiles
                // selects it, which also fills in its file path.
                new CSVStore().UpsertProfile(profile);
                CSVService.CSVProfiles.Add(profile);
                LoadProfiles(profile);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// The predefined profiles stay.
        /// </summary>
        private void DeleteProfile_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no profile is selected or when the selected one is predefined.
            if (CbProfiles.SelectedItem is not RensatroCSVProfileType profile || profile.IsPredefined)
            {
                return;
            }

            new CSVStore().DeleteProfile(profile.ProfileID);
            CSVService.CSVProfiles.Remove(profile);
            // With no argument the first remaining profile is selected.
            LoadProfiles();
        }

        /// <summary>
        /// Writes the selected profile as a JSON file that another installation can import.
        /// </summary>
        private void ExportProfile_Click(object sender, RoutedEventArgs e)
        {
            if (CbProfiles.SelectedItem is not RensatroCSVProfileType profile)
            {
                return;
            }

            var dialog = new SaveFileDialog { Filter = "JSON (*.json)|*.json", FileName = profile.ProfileName + ".json" };
            if (dialog.ShowDialog(this) == true)
            {
                // The transport form is written rather than the profile itself;
                // ImportProfile_Click reads back this same form.
                RunShowingError(() => File.WriteAllText(dialog.FileName, JsonConvert.SerializeObject(profile.GetTransportType(), Formatting.Indented)));
            }
        }

        /// <summary>
        /// Adds a profile from a JSON file of the profile export, as a new custom profile.
        /// </summary>
        private void ImportProfile_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "JSON (*.json)|*.json" };
            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            // A read or parse error is shown to the user, and then nothing is stored or added.
            RunShowingError(() =>
            {
                var profile = new RensatroCSVProfileType(CSVProfileTypeCodeType.Custom);
                profile.SetTransportType(JsonConvert.DeserializeObject<CSVProfileTransportType>(File.ReadAllText(dialog.FileName)));
                new CSVStore().UpsertProfile(profile);
                CSVService.CSVProfiles.Add(profile);
                LoadProfiles(profile);
            });
        }

        /// <summary>
        /// Logs the exception and shows its message; it is not passed on to the caller.
        /// </summary>
        private void RunShowingError(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(this, ex.Message);
            }
        }

        private async void Export_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected profile or a non-blank path the click does nothing.
            if (CbProfiles.SelectedItem is not RensatroCSVProfileType profile || string.IsNullOrWhiteSpace(TbFilePath.Text))
            {
                return;
            }

            var path = TbFilePath.Text;
            var log = new CSVLogType(path, CSVEngineOperatorCodeType.Export) { ProfileName = profile.ProfileName };
            // The button stays disabled while the export is awaited, so a second click cannot
            // start another run; finally turns it on again.
            BtnExport.IsEnabled = false;

            try
            {
                // The grid's item status is turned into the data source the export reads from.
                await CSVService.Export(profile, IDs, Utilities.ConvertItemStatusToSource(ItemStatus), path);

                // The success entry reports the number of IDs passed in; the log is stored before
                // the toast, which shows this entry.
                log.AddLogEntry(ManageData.FindResource("csvrecordsexported").Replace("%COUNT%", IDs.Count.ToString()).Replace("%PATH%", path), MessageStatusCodeType.Success);
                CSVService.AddLog(log);
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, log.Logs.Last(), NotificationType.Success);
                // The window closes only on success; after a failure it stays open so the path or
                // profile can be changed.
                Close();
            }
            catch (Exception ex)
            {
                // A failure is added to the CSV log as an Error entry as well as being shown.
                log.AddLogEntry(ex.Message, MessageStatusCodeType.Error);
                CSVService.AddLog(log);
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(this, ex.Message);
            }
            finally
            {
                BtnExport.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stores this export, with its profile, file and records, as an operation that runs again
        /// at the chosen interval (CSVService.RunDueExportOperations); a start time (hh:mm) fixes
        /// the minute, or hour and minute, of an hourly or daily run.
        /// </summary>
        private void Schedule_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var profile = CbProfiles.SelectedItem as RensatroCSVProfileType;
                // The profile may be null; its kind then falls back to the grid's kind, and
                // Validate decides whether the operation can be stored. A non-numeric interval
                // value becomes 1, and a start time that does not parse becomes null; for example,
                // "08:30" becomes today at 08:30.
                var operation = new CSVExportOperationType
                {
                    Name = TbScheduleName.Text.Trim(),
                    ProfileID = profile?.ProfileID,
                    ProfileName = profile?.ProfileName,
                    ProfileSpecific = profile?.ProfileSpecific ?? SpecificType,
                    FilePath = TbFilePath.Text,
                    ItemIDs = IDs,
                    TimeInterval = Enum.Parse<TimeIntervalCodeType>((string)((ComboBoxItem)CbTimeInterval.SelectedItem).Tag),
                    TimeValue = int.TryParse(TbTimeValue.Text, out int value) ? value : 1,
                    StartTime = TimeSpan.TryParse(TbStartTime.Text, out TimeSpan start) ? DateTime.Today.Add(start) : null
                };

                // Validate returns a resource key, which is looked up to get the message shown.
                if (!operation.Validate(out string error))
                {
                    ManageData.ShowErrorMessage(this, ManageData.FindResource(error));
                    return;
                }

                // The operation is stored, and the toast shows its name with its interval in
                // relative form.
                new CSVStore().UpsertExportOperation(operation);
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, $"{operation.Name}: {operation.GetRelativeTimeInterval()}", NotificationType.Success);
                Close();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(this, ex.Message);
            }
        }

        #endregion
    }
}

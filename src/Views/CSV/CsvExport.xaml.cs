using MahApps.Metro.Controls;
using Microsoft.Win32;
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
            var profiles = CSVService.CSVProfiles.Where(x => x.ProfileSpecific == SpecificType ||
                                                             (SpecificType == CSVSpecificTypeCodeType.Order && x.ProfileSpecific == CSVSpecificTypeCodeType.Shippinglabel)).ToList();

            CbProfiles.ItemsSource = profiles;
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
                var fields = SpecificType == CSVSpecificTypeCodeType.Item ? CSVEngine.ProfileMapping.GetItemFields() : CSVEngine.ProfileMapping.GetOrderFields();
                var picked = await ManageData.ShowChildWindowAsync<List<CSVMappingType>>(this, new AddMappingFieldsChildWindow(fields));

                if (picked == null || !picked.Any())
                {
                    return;
                }

                var profile = new RensatroCSVProfileType(CSVProfileTypeCodeType.Custom)
                {
                    ProfileName = ManageData.FindResource("csvcustomprofilename").Replace("%TYPE%", SpecificType.ToString())
                        .Replace("%NUMBER%", (CSVService.CSVProfiles.Count(x => x.ProfileType == CSVProfileTypeCodeType.Custom) + 1).ToString()),
                    Mapping = picked,
                    ProfileSpecific = SpecificType
                };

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
        /// Listings are written with the profile's mapping, or in eBay's parts-compatibility format
        /// for a vehicle-compatibility profile; orders with the order writer. The file at the path
        /// is overwritten.
        /// </summary>
        private async void Export_Click(object sender, RoutedEventArgs e)
        {
            if (CbProfiles.SelectedItem is not RensatroCSVProfileType profile || string.IsNullOrWhiteSpace(TbFilePath.Text))
            {
                return;
            }

            var path = TbFilePath.Text;
            var log = new CSVLogType(path, CSVEngineOperatorCodeType.Export) { ProfileName = profile.ProfileName };
            BtnExport.IsEnabled = false;

            try
            {
                if (SpecificType == CSVSpecificTypeCodeType.Item)
                {
                    var source = Utilities.ConvertItemStatusToSource(ItemStatus);

                    if (profile.ProfileType == CSVProfileTypeCodeType.VehicleCompatibility)
                    {
                        await CSVEngine.SaveExportFile(path, profile, IDs, source);
                    }
                    else
                    {
                        await CSVEngine.WriteItems(IDs, path, profile, source);
                    }
                }
                else
                {
                    await Task.Run(() => CSVEngine.WriteOrders(IDs, path, profile));
                }

                log.AddLogEntry(ManageData.FindResource("csvrecordsexported").Replace("%COUNT%", IDs.Count.ToString()).Replace("%PATH%", path), MessageStatusCodeType.Success);
                CSVService.AddLog(log);
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, log.Logs.Last(), NotificationType.Success);
                Close();
            }
            catch (Exception ex)
            {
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

        #endregion
    }
}

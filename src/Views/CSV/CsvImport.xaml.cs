using MahApps.Metro.Controls;
using Microsoft.Win32;
using Notification.Wpf;
using rensatro.Models;
using rensatro.Models.CSV;
using rensatro.Services;
using rensatro.Services.CSV;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.CSV
{
    /// <summary>
    /// Imports listings into the local item store: from a CSV file read with a listing profile, or
    /// from the supplier's three files joined on the article number. A complete-sale file marks
    /// its orders paid or shipped on eBay. Each import is added to the
    /// CSV log, with one entry per row that got a warning or could not be stored.
    /// </summary>
    public partial class CsvImport : MetroWindow
    {
        #region Constructor

        public CsvImport()
        {
            InitializeComponent();

            // The parts-compatibility and inventory formats are written one row per compatibility
            // or variation, with the stock left rather than the quantity, and cannot be read back
            // as listings.
            // Orders come in only as complete sales: eBay is told which are paid or shipped.
            var profiles = CSVService.CSVProfiles.Where(x => x.ProfileSpecific == CSVSpecificTypeCodeType.Item &&
                                                             x.ProfileType != CSVProfileTypeCodeType.VehicleCompatibility &&
                                                             x.ProfileType != CSVProfileTypeCodeType.Inventory ||
                                                             x.ProfileType == CSVProfileTypeCodeType.CompleteSale).ToList();
            CbProfiles.ItemsSource = profiles;
            CbProfiles.SelectedItem = profiles.FirstOrDefault();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stores the read rows and logs the outcome: Error when a row could not be stored,
        /// Warning when a row had values that could not be read, Success otherwise.
        /// </summary>
        private void ImportItems(List<CSVItemType> items, CSVLogType log)
        {
            CSVEngine.HandleItemsImport(items);
            LogResult(items.Select(x => (x.SKU ?? x.ItemID ?? x.Title, x.Message, x.ProcessStatus)).ToList(), log);
        }

        private void LogResult(List<(string Name, string Message, ProcessStatusCodeType Status)> rows, CSVLogType log)
        {
            foreach (var row in rows.Where(x => !string.IsNullOrEmpty(x.Message)))
            {
                log.AddLogEntry($"{row.Name}: {row.Message}");
            }

            var failed = rows.Count(x => x.Status == ProcessStatusCodeType.Error);
            var status = failed > 0 ? MessageStatusCodeType.Error :
                rows.Any(x => x.Status == ProcessStatusCodeType.Warning) ? MessageStatusCodeType.Warning : MessageStatusCodeType.Success;

            log.AddLogEntry(ManageData.FindResource("csvrecordsimported").Replace("%COUNT%", (rows.Count - failed).ToString()).Replace("%TOTAL%", rows.Count.ToString()), status);
            CSVService.AddLog(log);

            NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, log.Logs.Last(),
                status == MessageStatusCodeType.Success ? NotificationType.Success : NotificationType.Warning);
        }

        private void LogError(CSVLogType log, Exception ex)
        {
            log.AddLogEntry(ex.Message, MessageStatusCodeType.Error);
            CSVService.AddLog(log);
            App.CaptureException(ex);
            ManageData.ShowErrorMessage(this, ex.Message);
        }

        #endregion

        #region Events

        /// <summary>
        /// The button's Tag names the text box that receives the chosen file.
        /// </summary>
        private void SelectFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((sender as FrameworkElement)?.Tag is not string name || FindName(name) is not TextBox target)
                {
                    return;
                }

                var dialog = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv|*.*|*.*" };

                if (dialog.ShowDialog(this) == true)
                {
                    target.Text = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private async void Import_Click(object sender, RoutedEventArgs e)
        {
            if (CbProfiles.SelectedItem is not RensatroCSVProfileType profile || string.IsNullOrWhiteSpace(TbFilePath.Text))
            {
                return;
            }

            var path = TbFilePath.Text;
            var log = new CSVLogType(path, CSVEngineOperatorCodeType.Import) { ProfileName = profile.ProfileName };
            BtnImport.IsEnabled = false;

            try
            {
                if (profile.ProfileType == CSVProfileTypeCodeType.CompleteSale)
                {
                    var orders = await Task.Run(() => CSVEngine.ReadOrders(path, profile));
                    await CSVEngine.HandleCompleteSaleImport(orders);
                    LogResult(orders.Select(x => (x.OrderID, x.Message, x.ProcessStatus)).ToList(), log);
                    return;
                }

                var items = await Task.Run(() => CSVEngine.ReadItems(path, profile));
                ImportItems(items, log);
            }
            catch (Exception ex)
            {
                LogError(log, ex);
            }
            finally
            {
                BtnImport.IsEnabled = true;
            }
        }

        private async void ImportSupplier_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TbItemDataPath.Text) || string.IsNullOrWhiteSpace(TbSpecificsPath.Text) || string.IsNullOrWhiteSpace(TbPartsPath.Text))
            {
                return;
            }

            var itemDataPath = TbItemDataPath.Text;
            var specificsPath = TbSpecificsPath.Text;
            var partsPath = TbPartsPath.Text;
            var templatePath = string.IsNullOrWhiteSpace(TbTemplatePath.Text) ? null : TbTemplatePath.Text;
            var log = new CSVLogType(itemDataPath, CSVEngineOperatorCodeType.Import) { ProfileName = "7613" };
            BtnImportSupplier.IsEnabled = false;

            try
            {
                var items = await Task.Run(() => CustomParser.Combine7613(itemDataPath, specificsPath, partsPath, templatePath));
                ImportItems(items, log);
            }
            catch (Exception ex)
            {
                LogError(log, ex);
            }
            finally
            {
                BtnImportSupplier.IsEnabled = true;
            }
        }

        #endregion
    }
}

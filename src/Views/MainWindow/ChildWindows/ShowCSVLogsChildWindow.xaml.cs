/*
 * Shows the CSV log entries from CSVService in a grid. Double-clicking a row or pressing the open
 * button on the selected row opens that entry's messages in a child window over the main window.
 * Any exception from opening one is passed to App.CaptureException. Deleting clears every log in
 * the service and closes this window.
 */
using rensatro.Models.CSV;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Utils;
using rensatro.Views.Item.ManageItems.ChildWindows;
using Sentry;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace rensatro.Views.MainWindow.ChildWindows
{
    public partial class ShowCSVLogsChildWindow
    {
        public ShowCSVLogsChildWindow()
        {
            InitializeComponent();
            DataContext = this;
            DgLogs.ItemsSource = CSVService.CSVLogs;
        }

        private async void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var result = DataGridHelper.GetDataRowFromGrid<CSVLogType>(sender, e);

                // A click that does not resolve to a log row shows nothing.
                if (result == null)
                    return;

                // The same "csvlogs" resource text is passed for both text arguments of the
                // message window.
                await ManageData.ShowChildWindowAsync(App.MainWindow, new ShowMessagesChildWindow(result.Logs, ManageData.FindResource("csvlogs"), ManageData.FindResource("csvlogs")));
            }
            catch (Exception exc)
            {
                App.CaptureException(exc);
            }
        }

        private void DeleteEntries_Click(object sender, RoutedEventArgs e)
        {
            // Logs are cleared in the service itself, not only in this grid, before the window
            // closes.
            CSVService.ClearLogs();
            Close();
        }

        private async void OpenLogs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no row selected, or a selection that is not a CSVLogType, the button does
                // nothing.
                if (DgLogs.SelectedItem is not CSVLogType result)
                    return;

                await ManageData.ShowChildWindowAsync(App.MainWindow, new ShowMessagesChildWindow(result.Logs, ManageData.FindResource("csvlogs"), ManageData.FindResource("csvlogs")));
            }
            catch (Exception exc)
            {
                App.CaptureException(exc);
            }
        }

        private void Window_ClosingFinished(object sender, RoutedEventArgs e) { }
    }
}

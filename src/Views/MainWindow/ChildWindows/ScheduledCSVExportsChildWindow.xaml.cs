/*
 * Lists the stored export operations in a grid. Each operation is wrapped in a row whose interval
 * and last run are already formatted as text. Both buttons act on the selected row's operation,
 * write the change to the store and then rebuild the whole list from the store, so the grid shows
 * what was stored.
 */
using rensatro.Models.CSV;
using rensatro.Services.DB;
using System;
using System.Linq;
using System.Windows;

namespace rensatro.Views.MainWindow.ChildWindows
{
    /// <summary>
    /// The stored scheduled CSV exports (made in the export window): each can be switched off and
    /// on, or deleted. The files they wrote stay.
    /// </summary>
    public partial class ScheduledCSVExportsChildWindow
    {
        private CSVStore Store { get; } = new CSVStore();

        public ScheduledCSVExportsChildWindow()
        {
            InitializeComponent();
            LoadOperations();
        }

        private void LoadOperations()
        {
            // A LastExecutionTime of DateTime.MinValue marks an operation that has not run yet and
            // shows as an empty cell; any other time is converted to local time.
            DgOperations.ItemsSource = Store.GetExportOperations().Select(x => new OperationRow(x, x.GetRelativeTimeInterval(),
                x.LastExecutionTime == DateTime.MinValue ? string.Empty : x.LastExecutionTime.ToLocalTime().ToString())).ToList();
        }

        private record OperationRow(CSVExportOperationType Operation, string Interval, string LastExecution);

        /// <summary>
        /// This is null when no row is selected, and both handlers then do nothing.
        /// </summary>
        private CSVExportOperationType SelectedOperation => (DgOperations.SelectedItem as OperationRow)?.Operation;

        private void ToggleEnabled_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedOperation is not { } operation)
                return;

            operation.IsEnabled = !operation.IsEnabled;
            Store.UpsertExportOperation(operation);
            LoadOperations();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedOperation is not { } operation)
                return;

            Store.DeleteExportOperation(operation.ID);
            LoadOperations();
        }
    }
}

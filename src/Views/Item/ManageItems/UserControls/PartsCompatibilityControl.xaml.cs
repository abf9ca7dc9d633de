/*
 * Shows a part's vehicle compatibilities in a data grid whose columns are built from the value
 * names found in the rows. SetCompatibilities turns the item's compatibility list into rows,
 * AddCompatibilities and the KType box append rows whose Id is not listed yet, and
 * GetCompatibilities converts the rows back into a list that replaces the listing's list as a
 * whole. Notes, remove and import are only raised as events. The owner can answer them with
 * SetNotes, RemoveSelectedCompatibilities or AddCompatibilities, which act on the current grid
 * selection. Columns are rebuilt after setting, adding and clearing rows, but not after notes
 * change or rows are removed.
 */
using rensatro.Models.Ebay;
using rensatro.Models.Events;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for PartsCompatibilityControl.xaml: the vehicles a part fits, one row per
    /// compatibility (its name/value pairs, e.g. KType, and a note).
    /// </summary>
    public partial class PartsCompatibilityControl : TabControlBase
    {
        /// <summary>
        /// Holds the text of the KType input box.
        /// </summary>
        private string _NewKType;

        public event EventHandler ReviseNotesEvent;
        public event EventHandler ImportKTypeEvent;
        public event EventHandler RemoveSelectionEvent;
        public event EventHandler<SetFullScreenMessageEventArgs> ShowFullScreenMessageEvent;

        #region Properties

        public string CategoryId { get; set; }

        public string ItemId { get; set; }

        public ObservableCollection<PartsCompatibilityType> Compatibilities { get; set; } = new ObservableCollection<PartsCompatibilityType>();

        /// <summary>
        /// The rows the notes, remove and import actions of the window work on.
        /// </summary>
        public List<PartsCompatibilityType> SelectedCompatibilities => DgCompatibilities.SelectedItems.Cast<PartsCompatibilityType>().ToList();

        public string NewKType { get => _NewKType; set => SetField(ref _NewKType, value); }

        #endregion Properties

        public PartsCompatibilityControl()
        {
            InitializeComponent();

            DataContext = this;
        }

        #region Methods

        /// <summary>
        /// Shows the item's compatibilities (rows marked for deletion are left out); only the
        /// first value of each name is kept.
        /// </summary>
        public void SetCompatibilities(ItemCompatibilityListType compatibilities)
        {
            Compatibilities.Clear();

            // A null list or a null Compatibility yields no rows, and entries flagged Delete are
            // skipped.
            foreach (var compatibility in compatibilities?.Compatibility?.Where(x => !x.Delete) ?? Enumerable.Empty<ItemCompatibilityType>())
            {
                var row = new PartsCompatibilityType { Note = compatibility.CompatibilityNotes };

                foreach (var nameValue in compatibility.NameValueList ?? new List<NameValueListType>())
                {
                    // Entries without a name or without values are skipped. Only the first value
                    // of an entry is kept, and a name repeated later in the same list overwrites
                    // the earlier one. Make ["BMW", "Audi"] becomes Make = "BMW".
                    if (string.IsNullOrEmpty(nameValue.Name) || nameValue.Value?.Any() != true)
                        continue;

                    row.Values[nameValue.Name] = nameValue.Value.First();
                }

                // When there is no KType entry, kType stays at its default and the row's KType is
                // empty.
                row.Values.TryGetValue("KType", out var kType);
                row.KType = kType;
                // The generated Id is what AddCompatibilities compares to spot rows that are
                // already listed.
                row.GenerateId();
                Compatibilities.Add(row);
            }

            BuildColumns();
        }

        /// <summary>
        /// The rows as the item's compatibility list, replacing the listing's list as a whole;
        /// null without rows.
        /// </summary>
        public ItemCompatibilityListType GetCompatibilities()
        {
            // Returns null rather than an empty list when there are no rows.
            if (!Compatibilities.Any())
                return null;

            // Each value becomes a one-element list, and blank notes become null. A row {KType:
            // "12345"} with note "  " yields Name KType, Value ["12345"], no notes.
            return new ItemCompatibilityListType
            {
                ReplaceAll = true,
                Compatibility = Compatibilities.Select(row => new ItemCompatibilityType
                {
                    CompatibilityNotes = string.IsNullOrWhiteSpace(row.Note) ? null : row.Note,
                    NameValueList = row.Values.Select(x => new NameValueListType { Name = x.Key, Value = new List<string> { x.Value } }).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// Adds rows whose values are not listed yet.
        /// </summary>
        public void AddCompatibilities(List<PartsCompatibilityType> rows)
        {
            // A null list adds nothing, but the columns are still rebuilt.
            foreach (var row in rows ?? new List<PartsCompatibilityType>())
            {
                // The Id is generated before the comparison, so callers need not set it. A
                // duplicate within the same input list is also skipped, because its first copy has
                // already been added.
                row.GenerateId();

                if (Compatibilities.Any(x => x.Id == row.Id))
                    continue;

                Compatibilities.Add(row);
            }

            BuildColumns();
        }

        /// <summary>
        /// Sets the note of every selected row.
        /// </summary>
        public void SetNotes(string note)
        {
            foreach (var row in SelectedCompatibilities)
                row.Note = note;
        }

        public void RemoveSelectedCompatibilities()
        {
            // SelectedCompatibilities is a separate list, so removing from Compatibilities while
            // looping over it is allowed. Columns whose name no longer occurs are kept until the
            // next rebuild.
            foreach (var row in SelectedCompatibilities)
                Compatibilities.Remove(row);
        }

        public void ClearView()
        {
            Compatibilities.Clear();
            NewKType = null;
            BuildColumns();
        }

        /// <summary>
        /// One column per value name found in the rows, then the note.
        /// </summary>
        private void BuildColumns()
        {
            DgCompatibilities.Columns.Clear();

            // Distinct keeps first-seen order, so columns follow the order in which names first
            // appear across the rows.
            foreach (var name in Compatibilities.SelectMany(x => x.Values.Keys).Distinct())
            {
                DgCompatibilities.Columns.Add(new DataGridTextColumn
                {
                    Header = name,
                    Binding = new Binding { Path = new PropertyPath("Values[(0)]", name) }
                });
            }

            // The Notes column is always last and exists even when there are no rows.
            DgCompatibilities.Columns.Add(new DataGridTextColumn { Header = "Notes", Binding = new Binding(nameof(PartsCompatibilityType.Note)) });
        }

        #endregion Methods

        #region Event Handlers

        private void AddKType_Click(object sender, RoutedEventArgs e)
        {
            var kType = NewKType?.Trim();

            // Only digits are accepted after trimming: "12345" passes, while "12a" or an empty box
            // shows a warning and adds nothing.
            if (string.IsNullOrEmpty(kType) || !kType.All(char.IsDigit))
            {
                ShowToast(ManageData.FindResource("valuecannotbedisplayed"), Notification.Wpf.NotificationType.Warning);
                return;
            }

            var row = new PartsCompatibilityType { KType = kType };
            row.Values["KType"] = kType;
            // Adding through AddCompatibilities skips a KType that is already listed and rebuilds
            // the columns.
            AddCompatibilities(new List<PartsCompatibilityType> { row });
            // The box is cleared even when the row was skipped as a duplicate.
            NewKType = null;
        }

        private void ImportKType_Click(object sender, RoutedEventArgs e)
        {
            ImportKTypeEvent?.Invoke(this, EventArgs.Empty);
        }

        private void ReviseNotes_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected row there is nothing to revise, so no event is raised.
            if (!SelectedCompatibilities.Any()) return;
            ReviseNotesEvent?.Invoke(this, EventArgs.Empty);
        }

        private void RemoveSelection_Click(object sender, RoutedEventArgs e)
        {
            if (!SelectedCompatibilities.Any()) return;
            RemoveSelectionEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion Event Handlers
    }
}

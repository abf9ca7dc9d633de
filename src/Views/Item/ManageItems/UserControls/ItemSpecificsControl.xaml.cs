/*
 * Shows the item specifics that are not variation specifics in a list box and turns each user
 * action on them into an event for the owner. The handlers only check AllowEdit and whether there
 * is something to act on; they never change Specifics themselves. The owner fills the list with
 * ResetSpecifics and updates it afterwards through AddSpecific and DeleteSpecific. Events carry a
 * new list built from Specifics or from the selection, so later changes to the box do not alter
 * what a handler received.
 */
using rensatro.Models.Events;
using rensatro.Models.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for ItemSpecificsControl.xaml: the item specifics that are not variation
    /// specifics. Adding, editing, sorting and deleting is done by the window through the events.
    /// </summary>
    public partial class ItemSpecificsControl : TabControlBase
    {
        private bool _EnableItemSpecificBox = true;
        private bool _EnableDownloadSuggestedSpecifics;
        private bool _HideSuggestedSpecificOption = true;

        public event EventHandler<ItemSpecificEventArgs> SortItemSpecificsEvent;
        public event EventHandler<ItemSpecificEventArgs> SortItemSpecificValuesEvent;
        public event EventHandler<ItemSpecificEventArgs> DeleteItemSpecificEvent;
        public event EventHandler<ItemSpecificEventArgs> DeleteAllItemSpecificEvent;
        public event EventHandler<ItemSpecificEventArgs> ManageItemSpecificEvent;
        public event EventHandler DownloadSuggestedItemSpecificsEvent;

        #region Properties

        /// <summary>
        /// False shows the specifics read-only (no add/edit/delete).
        /// </summary>
        public bool AllowEdit { get; set; }

        public ObservableCollection<ItemSpecificHelperType> Specifics { get; set; } = new ObservableCollection<ItemSpecificHelperType>();

        public bool EnableItemSpecificBox { get => _EnableItemSpecificBox; set => SetField(ref _EnableItemSpecificBox, value); }
        public bool EnableDownloadSuggestedSpecifics { get => _EnableDownloadSuggestedSpecifics; set => SetField(ref _EnableDownloadSuggestedSpecifics, value); }

        public bool HideSuggestedSpecificOption
        {
            get => _HideSuggestedSpecificOption;
            // ShowSuggestedSpecificOption has no field of its own, so it is announced here only
            // when SetField reports a real change; without this its bindings would not refresh.
            set { if (SetField(ref _HideSuggestedSpecificOption, value)) OnPropertyChanged(nameof(ShowSuggestedSpecificOption)); }
        }

        public bool ShowSuggestedSpecificOption => !HideSuggestedSpecificOption;

        /// <summary>
        /// Each read builds a new list from the current selection, so the list sent with the delete
        /// event stays the same if the selection changes later.
        /// </summary>
        private List<ItemSpecificHelperType> SelectedSpecifics => LbxSpecifics.SelectedItems.Cast<ItemSpecificHelperType>().ToList();

        #endregion Properties

        public ItemSpecificsControl(bool allowEdit, bool IsForRevise)
        {
            InitializeComponent();

            // Binding source is the control itself, so the XAML binds straight to Specifics and
            // the Enable/Show properties.
            DataContext = this;
            AllowEdit = allowEdit;
        }

        #region Methods

        /// <summary>
        /// Shows the plain (non-variation) specifics of the list, in its order.
        /// </summary>
        public void ResetSpecifics(List<ItemSpecificHelperType> specifics)
        {
            // Clearing comes before the null check, so a null list leaves the box empty instead of
            // keeping the old entries.
            Specifics.Clear();

            if (specifics == null)
                return;

            // Variation specifics are filtered out; for Brand, Color (variation), Size (variation)
            // only Brand is shown.
            foreach (var specific in specifics.Where(x => !x.IsVariationSpecific))
                Specifics.Add(specific);
        }

        public void AddSpecific(ItemSpecificHelperType specific)
        {
            // Null is ignored, and an entry the collection already considers contained is not
            // added twice.
            if (specific != null && !Specifics.Contains(specific))
                Specifics.Add(specific);
        }

        public void DeleteSpecific(ItemSpecificHelperType specific)
        {
            // Removing an entry that is not in the list does nothing.
            Specifics.Remove(specific);
        }

        #endregion Methods

        #region Event Handlers

        private void AddSpecific_Click(object sender, RoutedEventArgs e)
        {
            if (!AllowEdit) return;
            ManageItemSpecificEvent?.Invoke(this, new ItemSpecificEventArgs { Specifics = Specifics.ToList() });
        }

        private void EditSpecific_Click(object sender, RoutedEventArgs e)
        {
            // The type pattern also fails when nothing is selected, so no event goes out without a
            // specific.
            if (!AllowEdit || LbxSpecifics.SelectedItem is not ItemSpecificHelperType specific) return;
            ManageItemSpecificEvent?.Invoke(this, new ItemSpecificEventArgs { Specific = specific, Specifics = Specifics.ToList() });
        }

        private void LbxSpecifics_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking reuses the edit path and so keeps its AllowEdit and selection
            // checks.
            EditSpecific_Click(sender, e);
        }

        private void DeleteSpecifics_Click(object sender, RoutedEventArgs e)
        {
            var selected = SelectedSpecifics;
            if (!AllowEdit || !selected.Any()) return;
            DeleteItemSpecificEvent?.Invoke(this, new ItemSpecificEventArgs { Specifics = selected });
        }

        private void DeleteAllSpecifics_Click(object sender, RoutedEventArgs e)
        {
            if (!AllowEdit || !Specifics.Any()) return;
            DeleteAllItemSpecificEvent?.Invoke(this, new ItemSpecificEventArgs { Specifics = Specifics.ToList() });
        }

        private void SortSpecifics_Click(object sender, RoutedEventArgs e)
        {
            if (!AllowEdit || !Specifics.Any()) return;
            SortItemSpecificsEvent?.Invoke(this, new ItemSpecificEventArgs { Specifics = Specifics.ToList() });
        }

        private void SortValues_Click(object sender, RoutedEventArgs e)
        {
            // A specific without SelectedValues has nothing to sort, so no event is raised.
            if (!AllowEdit || LbxSpecifics.SelectedItem is not ItemSpecificHelperType specific || specific.SelectedValues == null) return;
            SortItemSpecificValuesEvent?.Invoke(this, new ItemSpecificEventArgs { Specific = specific });
        }

        private void DownloadSuggestedSpecifics_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other handlers, this one checks neither AllowEdit nor
            // EnableDownloadSuggestedSpecifics.
            DownloadSuggestedItemSpecificsEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion Event Handlers
    }
}

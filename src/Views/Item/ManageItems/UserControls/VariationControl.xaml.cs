/*
 * Edits an item's variations: the variation specifics, a grid of rows keyed by specific name, and
 * one picture set per specific. The grid columns are derived from VariationSpecifics, so
 * BuildColumns runs after every change to that list, and CheckAndUpdateVariationImages reconciles
 * the picture sets after rows or specifics change. Adding, sorting, deleting and editing specifics
 * are raised as events for the host window, while ResetSpecifics, AddSpecific and DeleteSpecific
 * update the collections directly. The three observable collections and SelectedVariationImageType
 * are the shared state that the handlers read and rewrite.
 */
using MahApps.Metro.Controls;
using rensatro.Models.Events;
using rensatro.Models.Helper;
using rensatro.Models.Images;
using rensatro.Models.Interfaces;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for VariationControl.xaml: the variation specifics, one grid row per
    /// variation and the pictures per value of one variation specific.
    /// </summary>
    public partial class VariationControl : TabControlBase
    {
        private VariationImageType _SelectedVariationImageType;
        private string _ImageText;

        /// <summary>
        /// These are raised for the host window, which does the actual work; this control only
        /// packs the current specifics into ItemSpecificEventArgs.
        /// </summary>
        public event EventHandler AddVariationSpecificsEvent;
        public event EventHandler<ItemSpecificEventArgs> SortItemSpecificsEvent;
        public event EventHandler<ItemSpecificEventArgs> SortItemSpecificValuesEvent;
        public event EventHandler<ItemSpecificEventArgs> DeleteItemSpecificEvent;
        public event EventHandler<ItemSpecificEventArgs> DeleteAllItemSpecificEvent;
        public event EventHandler<ItemSpecificEventArgs> ManageItemSpecificEvent;

        #region Properties

        /// <summary>
        /// Tested at runtime for IImageControl and ManageItem; for any other window it serves only
        /// as dialog owner.
        /// </summary>
        public MetroWindow ParentWindow { get; set; }

        /// <summary>
        /// The order of this list is the column order of the grid and the nesting order of
        /// generated combinations.
        /// </summary>
        public ObservableCollection<ItemSpecificHelperType> VariationSpecifics { get; set; } = new ObservableCollection<ItemSpecificHelperType>();

        public ObservableCollection<VariationRowType> Variations { get; set; } = new ObservableCollection<VariationRowType>();

        /// <summary>
        /// Entries are matched to specifics by VariationType equal to the specific's Name.
        /// </summary>
        public ObservableCollection<VariationImageType> VariationImages { get; set; } = new ObservableCollection<VariationImageType>();

        /// <summary>
        /// The variation specific whose values carry pictures (eBay allows one).
        /// </summary>
        public VariationImageType SelectedVariationImageType
        {
            get => _SelectedVariationImageType;
            // UpdateImageTextBlock runs only when SetField reports a change.
            set { if (SetField(ref _SelectedVariationImageType, value)) UpdateImageTextBlock(); }
        }

        public string ImageText { get => _ImageText; set => SetField(ref _ImageText, value); }

        /// <summary>
        /// A new list on every read, so it can be passed on without following later selection
        /// changes.
        /// </summary>
        private List<ItemSpecificHelperType> SelectedSpecifics => LbxVariationSpecifics.SelectedItems.Cast<ItemSpecificHelperType>().ToList();

        #endregion Properties

        public VariationControl(MetroWindow owner)
        {
            InitializeComponent();

            // Binding to this control itself lets the XAML reach the collections and properties
            // here directly.
            DataContext = this;
            ParentWindow = owner;

            // The window's VariationCreated follows whether any variation row exists.
            Variations.CollectionChanged += (s, e) =>
            {
                // Runs on every add, remove and clear, including the clears in InitVariations and
                // ClearVariations.
                if (ParentWindow is IImageControl control)
                    control.VariationCreated = Variations.Count > 0;
            };
        }

        #region Methods

        /// <summary>
        /// Shows the given rows. Without append the current rows are replaced; with updateImages
        /// the picture sets are matched to the specifics afterwards.
        /// </summary>
        public void InitVariations(List<VariationRowType> variations, bool updateImages, bool append)
        {
            // No ID comparison takes place here, unlike in CreateCombinations_Click.
            if (!append)
                Variations.Clear();

            if (variations != null)
            {
                foreach (var row in variations)
                    Variations.Add(row);
            }

            // Columns are rebuilt even when only rows changed, so the grid reflects the current
            // specifics.
            BuildColumns();

            if (updateImages)
                CheckAndUpdateVariationImages();
        }

        /// <summary>
        /// Keeps one picture set per variation specific and one entry per value (values of the
        /// specific and of the rows). Pictures of values that remain are kept; sets of removed
        /// specifics and values are dropped.
        /// </summary>
        public void CheckAndUpdateVariationImages()
        {
            foreach (var specific in VariationSpecifics)
            {
                // Example: Color with SelectedValues {Red, Blue} and rows using Red and Green
                // yields Red, Blue, Green; null or empty values and repeats are left out.
                var values = (specific.SelectedValues ?? new List<string>())
                    .Concat(Variations.Where(x => x.VariationValues.ContainsKey(specific.Name)).Select(x => x.VariationValues[specific.Name]))
                    .Where(x => !string.IsNullOrEmpty(x))
                    .Distinct()
                    .ToList();

                // Matching is by name, so a renamed specific gets a new empty set, and its old set
                // is removed below.
                var imageType = VariationImages.FirstOrDefault(x => x.VariationType == specific.Name);

                if (imageType == null)
                {
                    imageType = new VariationImageType { VariationType = specific.Name };
                    VariationImages.Add(imageType);
                }

                // Pictures of values that no longer occur are discarded here.
                imageType.VariationTypeImages.RemoveAll(x => !values.Contains(x.VariationSpecificName));

                // Only values without an entry get a new empty one at the end, so existing entries
                // keep their pictures.
                foreach (var value in values.Where(v => !imageType.VariationTypeImages.Any(x => x.VariationSpecificName == v)))
                    imageType.VariationTypeImages.Add(new VariationTypeImageType { VariationSpecificName = value });
            }

            // ToList snapshots the stale sets first, since removing from the collection while
            // enumerating it would throw.
            foreach (var imageType in VariationImages.Where(x => !VariationSpecifics.Any(y => y.Name == x.VariationType)).ToList())
                VariationImages.Remove(imageType);

            // A selection whose set was just removed is cleared.
            if (SelectedVariationImageType != null && !VariationImages.Contains(SelectedVariationImageType))
                SelectedVariationImageType = null;

            // Called regardless, because a kept selection may have gained or lost values without
            // its setter firing.
            UpdateImageTextBlock();
        }

        /// <summary>
        /// Shows how many values of the picture specific have pictures, e.g. "Color: 2/3".
        /// </summary>
        public void UpdateImageTextBlock()
        {
            if (SelectedVariationImageType == null)
            {
                ImageText = "";
                return;
            }

            // Entries whose Images list is null count toward the total but not as having pictures;
            // an empty set shows 0/0.
            var total = SelectedVariationImageType.VariationTypeImages.Count;
            var withImages = SelectedVariationImageType.VariationTypeImages.Count(x => x.Images?.Count > 0);
            ImageText = $"{SelectedVariationImageType.VariationType}: {withImages}/{total}";
        }

        /// <summary>
        /// Removes all rows; with clearImages also every picture set.
        /// </summary>
        public void ClearVariations(bool clearImages)
        {
            // Without clearImages the picture sets and the selection stay, so pictures survive a
            // regeneration of rows.
            Variations.Clear();

            if (clearImages)
            {
                VariationImages.Clear();
                SelectedVariationImageType = null;
            }

            UpdateImageTextBlock();
        }

        public void ResetSpecifics(List<ItemSpecificHelperType> specifics)
        {
            // Rows and picture sets are left untouched here; dropping sets of removed specifics
            // needs a separate CheckAndUpdateVariationImages call.
            VariationSpecifics.Clear();

            if (specifics != null)
            {
                foreach (var specific in specifics.Where(x => x.IsVariationSpecific))
                    VariationSpecifics.Add(specific);
            }

            BuildColumns();
        }

        public void AddSpecific(ItemSpecificHelperType specific)
        {
            // Null and already listed specifics are ignored; Contains uses the type's default
            // equality.
            if (specific == null || VariationSpecifics.Contains(specific))
                return;

            VariationSpecifics.Add(specific);
            BuildColumns();
        }

        /// <summary>
        /// Removes the specific and its value from every row.
        /// </summary>
        public void DeleteSpecific(ItemSpecificHelperType specific)
        {
            // A specific not in the list ends the call without touching rows or pictures.
            if (specific == null || !VariationSpecifics.Remove(specific))
                return;

            foreach (var row in Variations)
            {
                // Only rows that held a value for the specific call InitID again, since their
                // values changed.
                if (row.VariationValues.Remove(specific.Name))
                    row.InitID();
            }

            BuildColumns();
            CheckAndUpdateVariationImages();
        }

        /// <summary>
        /// One column per variation specific (choosing among its values), then SKU, quantity,
        /// price, retail price and the identifier.
        /// </summary>
        private void BuildColumns()
        {
            // Columns are recreated from scratch each time, so column widths or order changed in
            // the grid are lost.
            DgVariations.Columns.Clear();

            foreach (var specific in VariationSpecifics)
            {
                // The combo offers the specific's SelectedValues list as it is at build time,
                // which is why edits trigger a rebuild.
                DgVariations.Columns.Add(new DataGridComboBoxColumn
                {
                    Header = specific.Name,
                    ItemsSource = specific.SelectedValues,
                    SelectedItemBinding = new Binding { Path = new PropertyPath("VariationValues[(0)]", specific.Name), Mode = BindingMode.TwoWay }
                });
            }

            DgVariations.Columns.Add(new DataGridTextColumn { Header = "SKU", Binding = new Binding(nameof(VariationRowType.SKU)) });
            // These headers are looked up by resource key through ManageData.FindResource.
            DgVariations.Columns.Add(new DataGridTextColumn { Header = ManageData.FindResource("quantity"), Binding = new Binding(nameof(VariationRowType.Quantity)) });
            DgVariations.Columns.Add(new DataGridTextColumn { Header = ManageData.FindResource("sellingprice"), Binding = new Binding(nameof(VariationRowType.Price)) });
            DgVariations.Columns.Add(new DataGridTextColumn { Header = ManageData.FindResource("originalretailprice"), Binding = new Binding(nameof(VariationRowType.OriginalRetailPrice)) });
            DgVariations.Columns.Add(new DataGridComboBoxColumn
            {
                Header = ManageData.FindResource("productidentifier"),
                ItemsSource = new List<string> { "EAN", "UPC", "ISBN" },
                SelectedItemBinding = new Binding(nameof(VariationRowType.ProductIdentifierType))
            });
            // Left without a header; it holds the value belonging to the identifier type in the
            // column before it.
            DgVariations.Columns.Add(new DataGridTextColumn { Binding = new Binding(nameof(VariationRowType.ProductIdentifierValue)) });
        }

        #endregion Methods

        #region Event Handlers

        private void AddVariationSpecifics_Click(object sender, RoutedEventArgs e)
        {
            AddVariationSpecificsEvent?.Invoke(this, EventArgs.Empty);
        }

        private void EditSpecific_Click(object sender, RoutedEventArgs e)
        {
            if (LbxVariationSpecifics.SelectedItem is not ItemSpecificHelperType specific) return;

            // The editor window edits the specific in place and signals a confirmed edit through
            // its property change; the columns and pictures follow then.
            specific.PropertyChanged -= EditedSpecific_PropertyChanged;
            // Detaching first keeps at most one subscription when the editor is opened repeatedly
            // for the same specific.
            specific.PropertyChanged += EditedSpecific_PropertyChanged;

            // The name of a specific that rows already use stays fixed.
            ManageItemSpecificEvent?.Invoke(this, new ItemSpecificEventArgs
            {
                Specific = specific,
                Specifics = VariationSpecifics.ToList(),
                IsVariationSpecific = true,
                DisableNameRevise = Variations.Any(x => x.VariationValues.ContainsKey(specific.Name))
            });
        }

        /// <summary>
        /// The handler detaches itself on the first notification, so each subscription triggers one
        /// rebuild.
        /// </summary>
        private void EditedSpecific_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((ItemSpecificHelperType)sender).PropertyChanged -= EditedSpecific_PropertyChanged;
            BuildColumns();
            CheckAndUpdateVariationImages();
        }

        private void DeleteSpecifics_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is raised when no specific is selected.
            var selected = SelectedSpecifics;
            if (!selected.Any()) return;
            DeleteItemSpecificEvent?.Invoke(this, new ItemSpecificEventArgs { Specifics = selected, IsVariationSpecific = true });
        }

        private void DeleteAllSpecifics_Click(object sender, RoutedEventArgs e)
        {
            // With an empty list nothing is raised.
            if (!VariationSpecifics.Any()) return;
            DeleteAllItemSpecificEvent?.Invoke(this, new ItemSpecificEventArgs { Specifics = VariationSpecifics.ToList(), IsVariationSpecific = true });
        }

        private void SortSpecifics_Click(object sender, RoutedEventArgs e)
        {
            if (!VariationSpecifics.Any()) return;
            SortItemSpecificsEvent?.Invoke(this, new ItemSpecificEventArgs { Specifics = VariationSpecifics.ToList(), IsVariationSpecific = true });
        }

        private void SortValues_Click(object sender, RoutedEventArgs e)
        {
            // Needs a selected specific that has a values list; otherwise the click does nothing.
            if (LbxVariationSpecifics.SelectedItem is not ItemSpecificHelperType specific || specific.SelectedValues == null) return;
            SortItemSpecificValuesEvent?.Invoke(this, new ItemSpecificEventArgs { Specific = specific, IsVariationSpecific = true });
        }

        /// <summary>
        /// Adds a row for every combination of the specifics' values that no row has yet, e.g.
        /// Color {Red, Blue} and Size {S, M} give four rows.
        /// </summary>
        private void CreateCombinations_Click(object sender, RoutedEventArgs e)
        {
            // Specifics without values contribute no key to the generated rows.
            var specifics = VariationSpecifics.Where(x => x.SelectedValues?.Count > 0).ToList();

            if (!specifics.Any())
            {
                ShowToast(ManageData.FindResource("youdidnothavecreatedvariations"), Notification.Wpf.NotificationType.Warning);
                return;
            }

            // Starting from one empty dictionary makes the first step yield one entry per value of
            // the first specific; a third specific with three values would turn the four rows of
            // the example into twelve.
            IEnumerable<Dictionary<string, string>> combinations = new[] { new Dictionary<string, string>() };

            foreach (var specific in specifics)
            {
                // Each combination is a copy of the previous one plus this specific's key; ToList
                // builds every level once instead of re-creating the dictionaries on each
                // enumeration of the lazy chain.
                combinations = combinations.SelectMany(c => specific.SelectedValues.Select(v => new Dictionary<string, string>(c) { [specific.Name] = v })).ToList();
            }

            // HashSet.Add returns false for an ID already present, which skips both existing rows
            // and duplicates within this batch.
            var existing = Variations.Select(x => x.ID).ToHashSet();

            foreach (var combination in combinations)
            {
                var row = new VariationRowType { VariationValues = combination };
                row.InitID();

                if (existing.Add(row.ID))
                    Variations.Add(row);
            }

            CheckAndUpdateVariationImages();
        }

        private void AddRow_Click(object sender, RoutedEventArgs e)
        {
            var row = new VariationRowType();

            foreach (var specific in VariationSpecifics)
                row.VariationValues[specific.Name] = specific.SelectedValues?.FirstOrDefault();

            row.InitID();
            Variations.Add(row);
        }

        private void DeleteRows_Click(object sender, RoutedEventArgs e)
        {
            // ToList copies the selection first, since removing rows changes
            // DgVariations.SelectedItems during the loop.
            foreach (var row in DgVariations.SelectedItems.Cast<VariationRowType>().ToList())
                Variations.Remove(row);
        }

        /// <summary>
        /// Opens the picture window for the chosen specific; it writes the pictures back into the
        /// picture set when it closes, and pictures copied onto the item into the picture tab.
        /// </summary>
        private void ManageVariationImages_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reconciling first gives the picture window the current values of every specific.
                CheckAndUpdateVariationImages();

                if (SelectedVariationImageType == null)
                {
                    // With no choice made the first set is taken; none exists only when there are
                    // no variation specifics.
                    SelectedVariationImageType = VariationImages.FirstOrDefault();

                    if (SelectedVariationImageType == null)
                    {
                        ShowToast(ManageData.FindResource("youdidnothavecreatedvariations"), Notification.Wpf.NotificationType.Warning);
                        return;
                    }
                }

                // Outside a ManageItem window, or without a picture tab, an empty list is passed.
                List<ImageType> itemImages = (ParentWindow as ManageItem)?.ImageTab?.Images?.ToList() ?? new List<ImageType>();

                var window = new ManageVariationImages(SelectedVariationImageType, itemImages)
                {
                    Owner = ParentWindow
                };
                // ShowDialog blocks until the window closes, so the lines below read its final
                // results.
                window.ShowDialog();

                // Pictures copied onto the item's own pictures come back as a new list.
                if (window.ItemImages != itemImages)
                    (ParentWindow as ManageItem)?.ImageTab?.SetImageCollection(window.ItemImages);

                // The window may have added or removed pictures, so the count text is recomputed.
                UpdateImageTextBlock();
            }
            catch (Exception ex)
            {
                // Any failure, including one inside the dialog, is recorded through
                // App.CaptureException and shown as a warning toast instead of propagating.
                App.CaptureException(ex);
                ShowToast(ManageData.FindResource("somethingwentwrong"), Notification.Wpf.NotificationType.Warning);
            }
        }

        #endregion Event Handlers
    }
}

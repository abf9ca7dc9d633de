/*
 * Binds the item tab of the item editor: the condition from the category's list, the country and
 * location, the SKU, the catalog and product identifiers, and private notes. It signals the
 * hosting window through three events: reload the site details, search the catalog, and the
 * condition changed. It listens to the parent's PropertyChanged so that the values derived from
 * the parent are re-announced. InitControl fills the countries from the loaded site details,
 * SetConditionCollection installs a category's conditions, and SelectConditionByID looks only
 * within the last installed list, so conditions must be set before one is selected by ID.
 */
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Interfaces;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for ItemControl.xaml: condition, location, SKU, product identifiers and
    /// private notes.
    /// </summary>
    public partial class ItemControl : TabControlBase
    {
        private string _PrivateNotes;
        private string _EPID;
        private bool _IncludeCatalogDetails;
        private string _ProductIdentifierType;
        private string _ProductIdentifierValue;
        private bool _CategoryFeaturesLoaded;
        /// <summary>
        /// Starts as Disabled, so the condition box stays locked until category features set
        /// another value.
        /// </summary>
        private ConditionEnabledCodeType _ConditionEnabled = ConditionEnabledCodeType.Disabled;
        private ConditionType _ItemCondition;
        private string _ConditionDescription;
        private CountryDetailsType _CountryProperty;
        private string _ItemLocation;
        private string _PostalCode;
        private string _SKU;
        private bool _EnableItemConditionBox = true;
        private bool _EnableItemLocationBox = true;
        private bool _EnableProductDetailsBox = true;

        /// <summary>
        /// Raised by InitControl when the site's country list is missing or empty. The control then
        /// keeps its current countries.
        /// </summary>
        public event EventHandler ForceReloadEbayDetailsEvent;
        public event EventHandler CatalogSearchProductEvent;
        /// <summary>
        /// Raised on every real change of ItemCondition, including the null set by ClearControl or
        /// by SetConditionCollection when the old condition is not offered.
        /// </summary>
        public event EventHandler ConditionChangedEvent;

        #region Properties

        /// <summary>
        /// The item window: its VariationCreated locks the single identifier (each variation has
        /// its own), its ProductIdentifierUnavailableText is the site's "does not apply" text.
        /// </summary>
        public IItemControl ParentControl { get; set; }

        public bool ViewLoaded { get; set; }

        public ObservableCollection<ConditionType> ConditionCollection { get; set; } = new ObservableCollection<ConditionType>();

        public ObservableCollection<CountryDetailsType> CountryCollection { get; set; } = new ObservableCollection<CountryDetailsType>();

        public List<string> ProductIdentifierTypes { get; } = new List<string> { "EAN", "UPC", "ISBN" };

        public string PrivateNotes { get => _PrivateNotes; set => SetField(ref _PrivateNotes, value); }
        public string EPID { get => _EPID; set => SetField(ref _EPID, value); }
        public bool IncludeCatalogDetails { get => _IncludeCatalogDetails; set => SetField(ref _IncludeCatalogDetails, value); }
        public string ProductIdentifierType { get => _ProductIdentifierType; set => SetField(ref _ProductIdentifierType, value); }
        public string ProductIdentifierValue { get => _ProductIdentifierValue; set => SetField(ref _ProductIdentifierValue, value); }
        public bool CategoryFeaturesLoaded { get => _CategoryFeaturesLoaded; set => SetField(ref _CategoryFeaturesLoaded, value); }
        public string ConditionDescription { get => _ConditionDescription; set => SetField(ref _ConditionDescription, value); }
        public CountryDetailsType CountryProperty { get => _CountryProperty; set => SetField(ref _CountryProperty, value); }
        public string ItemLocation { get => _ItemLocation; set => SetField(ref _ItemLocation, value); }
        public string PostalCode { get => _PostalCode; set => SetField(ref _PostalCode, value); }
        public string SKU { get => _SKU; set => SetField(ref _SKU, value); }

        public ConditionEnabledCodeType ConditionEnabled
        {
            get => _ConditionEnabled;
            // ConditionBoxEnabled depends on this value and on EnableItemConditionBox, so each of
            // their setters re-announces it.
            set { if (SetField(ref _ConditionEnabled, value)) OnPropertyChanged(nameof(ConditionBoxEnabled)); }
        }

        /// <summary>
        /// Raises ConditionChangedEvent whenever another condition is chosen, also when it is set
        /// from code.
        /// </summary>
        public ConditionType ItemCondition
        {
            get => _ItemCondition;
            set
            {
                if (SetField(ref _ItemCondition, value))
                    ConditionChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool EnableItemConditionBox
        {
            get => _EnableItemConditionBox;
            set { if (SetField(ref _EnableItemConditionBox, value)) OnPropertyChanged(nameof(ConditionBoxEnabled)); }
        }

        public bool EnableItemLocationBox { get => _EnableItemLocationBox; set => SetField(ref _EnableItemLocationBox, value); }

        public bool EnableProductDetailsBox
        {
            get => _EnableProductDetailsBox;
            // ProductIdentifierBoxEnabled also depends on the parent's VariationCreated, which the
            // handler in the constructor re-announces.
            set { if (SetField(ref _EnableProductDetailsBox, value)) OnPropertyChanged(nameof(ProductIdentifierBoxEnabled)); }
        }

        /// <summary>
        /// The condition can only be chosen when the category offers conditions and it is not
        /// locked for a revise.
        /// </summary>
        public bool ConditionBoxEnabled => EnableItemConditionBox && ConditionEnabled != ConditionEnabledCodeType.Disabled;

        /// <summary>
        /// With variations the identifiers are set per variation.
        /// </summary>
        public bool ProductIdentifierBoxEnabled => EnableProductDetailsBox && !(ParentControl?.VariationCreated ?? false);

        /// <summary>
        /// Null while there is no parent.
        /// </summary>
        public string ProductIdentifierUnavailableText => ParentControl?.ProductIdentifierUnavailableText;

        #endregion Properties

        public ItemControl(IItemControl parent, bool IsForRevise)
        {
            InitializeComponent();

            DataContext = this;
            ParentControl = parent;

            // Only a parent that announces changes keeps the two derived properties current. Any
            // other parent is read only when the properties are read.
            if (parent is INotifyPropertyChanged notify)
            {
                notify.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(IItemControl.VariationCreated))
                        OnPropertyChanged(nameof(ProductIdentifierBoxEnabled));
                    else if (e.PropertyName == nameof(IItemControl.ProductIdentifierUnavailableText))
                        OnPropertyChanged(nameof(ProductIdentifierUnavailableText));
                };
            }

            Loaded += (s, e) => ViewLoaded = true;
        }

        #region Methods

        /// <summary>
        /// Loads the countries of the current site. Without loaded site data the window is asked
        /// to load it again. A chosen country is kept; otherwise the country of the computer's
        /// region is preselected.
        /// </summary>
        public void InitControl()
        {
            var countries = ManageData.EbayDetails?.CountryCollection;

            if (countries == null || !countries.Any())
            {
                ForceReloadEbayDetailsEvent?.Invoke(this, EventArgs.Empty);
                return;
            }

            // The country code is taken before the list is rebuilt, so the same country can be
            // found again among the new entries.
            var current = CountryProperty?.Country;

            CountryCollection.Clear();
            // Sorted by description for display.
            foreach (var country in countries.OrderBy(x => x.Description))
                CountryCollection.Add(country);

            string region = null;
            try
            {
                // A two-letter code such as "DE", compared below with the text of each entry's
                // Country.
                region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            catch (Exception)
            {
                // No region: fall back to the first country.
            }

            // The order is the previous country, then the computer's region, then the first entry
            // by description. The list cannot be empty here, so some country is always selected.
            CountryProperty = CountryCollection.FirstOrDefault(x => current != null && x.Country == current)
                              ?? CountryCollection.FirstOrDefault(x => x.Country.ToString() == region)
                              ?? CountryCollection.FirstOrDefault();
        }

        /// <summary>
        /// Countries and the condition list are kept, and so are IncludeCatalogDetails and the
        /// chosen country. Setting ItemCondition to null raises ConditionChangedEvent if a
        /// condition was chosen.
        /// </summary>
        public void ClearControl()
        {
            PrivateNotes = null;
            EPID = null;
            ProductIdentifierType = null;
            ProductIdentifierValue = null;
            ItemCondition = null;
            ConditionDescription = null;
            ItemLocation = null;
            PostalCode = null;
            SKU = null;
            EnableItemConditionBox = true;
            EnableItemLocationBox = true;
            EnableProductDetailsBox = true;
        }

        public void SetConditionCollection(List<ConditionType> conditions)
        {
            // The ID is taken before Clear, because the old object is not in the new list. For
            // example, ID 1000 stays chosen if the new list offers 1000. Otherwise the condition
            // becomes null and ConditionChangedEvent fires.
            var currentId = ItemCondition?.ID;

            ConditionCollection.Clear();

            // Null conditions leave the list empty, so the condition is cleared.
            if (conditions != null)
            {
                foreach (var condition in conditions)
                    ConditionCollection.Add(condition);
            }

            // A condition the new category also offers stays chosen.
            ItemCondition = ConditionCollection.FirstOrDefault(x => x.ID == currentId);
        }

        /// <summary>
        /// An ID that the current list lacks clears the condition.
        /// </summary>
        public void SelectConditionByID(int id)
        {
            ItemCondition = ConditionCollection.FirstOrDefault(x => x.ID == id);
        }

        #endregion Methods

        #region Event Handlers

        private void CatalogSearch_Click(object sender, RoutedEventArgs e)
        {
            // The window runs the search; the control only signals it.
            CatalogSearchProductEvent?.Invoke(this, EventArgs.Empty);
        }

        private void ProductIdentifierUnavailable_Click(object sender, RoutedEventArgs e)
        {
            // Writes the site's "does not apply" text as the identifier value. The value is null
            // when there is no parent.
            ProductIdentifierValue = ProductIdentifierUnavailableText;
        }

        #endregion Event Handlers
    }
}

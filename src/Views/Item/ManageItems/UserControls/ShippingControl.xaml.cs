/*
 * Edits the shipping part of an item. InitControl must run first. It fills the site's services,
 * locations and packages from ManageData.EbayDetails, then the account's rate tables and discount
 * profiles, and only then the policies. ApplyPolicy matches a policy's ids against those lists,
 * which is why the order matters. GetShippingDetails, GetShipToLocations and
 * GetShippingPackageDetails read the fields back into Trading types, while the Set methods fill
 * them from an item. Domestic and international types, services and costs are kept apart and
 * joined into one shipping type only when read.
 */
using MahApps.Metro.Controls;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Account;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Helper;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for ShippingControl.xaml: the shipping policy and the shipping details
    /// built from it (services, rate tables, discounts, locations, handling time, package).
    /// </summary>
    public partial class ShippingControl : PolicyTabControl
    {
        /// <summary>
        /// A location that can be ticked (ship-to or excluded).
        /// </summary>
        public class LocationOption
        {
            /// <summary>
            /// Location is the code written to the item; Description is the text shown.
            /// </summary>
            public string Location { get; set; }
            public string Description { get; set; }
            public bool IsChecked { get; set; }
        }

        private FulfillmentPolicyType _SelectedPolicy;
        /// <summary>
        /// Flat until a policy, an item or the user changes it.
        /// </summary>
        private ShippingTypeCodeType _DomesticShippingType = ShippingTypeCodeType.Flat;
        private ShippingTypeCodeType _InternationalShippingType = ShippingTypeCodeType.Flat;
        private bool _InternationalShippingEnabled;
        /// <summary>
        /// Sent only when domestic shipping is calculated and the amount is above zero.
        /// </summary>
        private double? _PackagingHandlingCosts;
        private double? _IntlPackagingHandlingCosts;
        private bool _DomesticRateTableChecked;
        private bool _IntlRateTableChecked;
        private RateTableType _DomesticRateTable;
        private RateTableType _IntlRateTable;
        private DiscountProfileType _SelectedDomesticDiscountProfile;
        private DiscountProfileType _SelectedIntlDiscountProfile;
        private bool _DomesticFlatCalcDiscountChecked;
        private bool _IntlFlatCalcDiscountChecked;
        private bool _DomesticPromotionShippingProfileChecked;
        private bool _IntlPromotionShippingProfileChecked;
        /// <summary>
        /// The excluded locations are sent only while this is ticked.
        /// </summary>
        private bool _ExcludeShippingLocationChecked;
        private bool _GSPChecked;
        private KeyValueType _SelectedHandleTime;
        private ShippingPackageDetailsType _SelectedPackage;
        private bool _PackageIrregular;
        private double? _PackageWeightMajor;
        private double? _PackageWeightMinor;
        private double? _PackageLength;
        private double? _PackageWidth;
        private double? _PackageDepth;

        public event EventHandler ForceReloadEbayDetailsEvent;

        #region Properties

        /// <summary>
        /// Used by GetCurrency, which reads the selected site when this is a ManageItem window.
        /// </summary>
        public MetroWindow ParentWindow { get; set; }

        public ObservableCollection<FulfillmentPolicyType> FulfillmentPolicies { get; set; } = new ObservableCollection<FulfillmentPolicyType>();

        /// <summary>
        /// Choosing a policy fills the details below from it.
        /// </summary>
        public FulfillmentPolicyType SelectedPolicy
        {
            get => _SelectedPolicy;
            set
            {
                // Same rule as the return tab: the same policy again, or null, does not refill the
                // fields.
                if (SetField(ref _SelectedPolicy, value) && value != null)
                    ApplyPolicy(value);
            }
        }

        /// <summary>
        /// "Pickup" maps to NotSpecified, which GetShippingDetails treats as pickup only;
        /// international shipping offers neither freight nor pickup.
        /// </summary>
        public List<KeyValueType> DomesticShippingTypes { get; } = new List<KeyValueType>
        {
            new KeyValueType("Flat", ShippingTypeCodeType.Flat),
            new KeyValueType("Calculated", ShippingTypeCodeType.Calculated),
            new KeyValueType("Freight", ShippingTypeCodeType.Freight),
            new KeyValueType("Pickup", ShippingTypeCodeType.NotSpecified)
        };

        public List<KeyValueType> InternationalShippingTypes { get; } = new List<KeyValueType>
        {
            new KeyValueType("Flat", ShippingTypeCodeType.Flat),
            new KeyValueType("Calculated", ShippingTypeCodeType.Calculated)
        };

        public ShippingTypeCodeType DomesticShippingType
        {
            get => _DomesticShippingType;
            // DomesticCalculatedShippingSelected derives from this, so its change is raised as
            // well.
            set { if (SetField(ref _DomesticShippingType, value)) OnPropertyChanged(nameof(DomesticCalculatedShippingSelected)); }
        }

        public ShippingTypeCodeType InternationalShippingType
        {
            get => _InternationalShippingType;
            set { if (SetField(ref _InternationalShippingType, value)) OnPropertyChanged(nameof(InternationalCalculatedShippingSelected)); }
        }

        public bool InternationalShippingEnabled
        {
            get => _InternationalShippingEnabled;
            // InternationalCalculatedShippingSelected depends on both this and the international
            // type.
            set { if (SetField(ref _InternationalShippingEnabled, value)) OnPropertyChanged(nameof(InternationalCalculatedShippingSelected)); }
        }

        /// <summary>
        /// True only for Calculated; freight and pickup count as not calculated.
        /// </summary>
        public bool DomesticCalculatedShippingSelected => DomesticShippingType == ShippingTypeCodeType.Calculated;

        public bool InternationalCalculatedShippingSelected => InternationalShippingEnabled && InternationalShippingType == ShippingTypeCodeType.Calculated;

        /// <summary>
        /// Replaced in InitControl with the site's domestic services that are valid for the selling
        /// flow; the change is raised there by hand.
        /// </summary>
        public List<ShippingServiceHelperType> ShippingServiceList { get; set; } = new List<ShippingServiceHelperType>();
        public List<ShippingServiceHelperType> IntlShippingServiceList { get; set; } = new List<ShippingServiceHelperType>();

        /// <summary>
        /// Starts with one blank row so there is always a row to fill in. Rows without a chosen
        /// service are skipped when reading.
        /// </summary>
        public ObservableCollection<ShippingServiceDisplayType> DomesticShippingServices { get; set; } = new ObservableCollection<ShippingServiceDisplayType>();
        public ObservableCollection<ShippingServiceDisplayType> InternationalShippingServices { get; set; } = new ObservableCollection<ShippingServiceDisplayType>();

        public double? PackagingHandlingCosts { get => _PackagingHandlingCosts; set => SetField(ref _PackagingHandlingCosts, value); }
        public double? IntlPackagingHandlingCosts { get => _IntlPackagingHandlingCosts; set => SetField(ref _IntlPackagingHandlingCosts, value); }

        public ObservableCollection<RateTableType> DomesticRateTables { get; set; } = new ObservableCollection<RateTableType>();
        public ObservableCollection<RateTableType> IntlRateTables { get; set; } = new ObservableCollection<RateTableType>();
        /// <summary>
        /// Ticked with no table chosen means the account's default table, as GetShippingDetails
        /// shows.
        /// </summary>
        public bool DomesticRateTableChecked { get => _DomesticRateTableChecked; set => SetField(ref _DomesticRateTableChecked, value); }
        public bool IntlRateTableChecked { get => _IntlRateTableChecked; set => SetField(ref _IntlRateTableChecked, value); }
        public RateTableType DomesticRateTable { get => _DomesticRateTable; set => SetField(ref _DomesticRateTable, value); }
        public RateTableType IntlRateTable { get => _IntlRateTable; set => SetField(ref _IntlRateTable, value); }

        public ObservableCollection<DiscountProfileType> DiscountProfileCollection { get; set; } = new ObservableCollection<DiscountProfileType>();
        public DiscountProfileType SelectedDomesticDiscountProfile { get => _SelectedDomesticDiscountProfile; set => SetField(ref _SelectedDomesticDiscountProfile, value); }
        public DiscountProfileType SelectedIntlDiscountProfile { get => _SelectedIntlDiscountProfile; set => SetField(ref _SelectedIntlDiscountProfile, value); }
        /// <summary>
        /// Ticked with no profile chosen sends no profile id.
        /// </summary>
        public bool DomesticFlatCalcDiscountChecked { get => _DomesticFlatCalcDiscountChecked; set => SetField(ref _DomesticFlatCalcDiscountChecked, value); }
        public bool IntlFlatCalcDiscountChecked { get => _IntlFlatCalcDiscountChecked; set => SetField(ref _IntlFlatCalcDiscountChecked, value); }
        public bool DomesticPromotionShippingProfileChecked { get => _DomesticPromotionShippingProfileChecked; set => SetField(ref _DomesticPromotionShippingProfileChecked, value); }
        public bool IntlPromotionShippingProfileChecked { get => _IntlPromotionShippingProfileChecked; set => SetField(ref _IntlPromotionShippingProfileChecked, value); }

        public ObservableCollection<LocationOption> ShipToLocationOptions { get; set; } = new ObservableCollection<LocationOption>();
        public ObservableCollection<LocationOption> ExcludeLocationOptions { get; set; } = new ObservableCollection<LocationOption>();
        public bool ExcludeShippingLocationChecked { get => _ExcludeShippingLocationChecked; set => SetField(ref _ExcludeShippingLocationChecked, value); }
        /// <summary>
        /// Sent as GlobalShipping in GetShippingDetails.
        /// </summary>
        public bool GSPChecked { get => _GSPChecked; set => SetField(ref _GSPChecked, value); }

        /// <summary>
        /// Handling times in days: Key is the text, Value the number of days.
        /// </summary>
        public ObservableCollection<KeyValueType> HandleTimeValues { get; set; } = new ObservableCollection<KeyValueType>();
        public KeyValueType SelectedHandleTime { get => _SelectedHandleTime; set => SetField(ref _SelectedHandleTime, value); }

        public ObservableCollection<ShippingPackageDetailsType> PackageCollection { get; set; } = new ObservableCollection<ShippingPackageDetailsType>();
        public ShippingPackageDetailsType SelectedPackage { get => _SelectedPackage; set => SetField(ref _SelectedPackage, value); }
        public bool PackageIrregular { get => _PackageIrregular; set => SetField(ref _PackageIrregular, value); }
        /// <summary>
        /// Weight in kg, sent with the unit "kg".
        /// </summary>
        public double? PackageWeightMajor { get => _PackageWeightMajor; set => SetField(ref _PackageWeightMajor, value); }
        /// <summary>
        /// The smaller weight part, sent with the unit "gr".
        /// </summary>
        public double? PackageWeightMinor { get => _PackageWeightMinor; set => SetField(ref _PackageWeightMinor, value); }
        public double? PackageLength { get => _PackageLength; set => SetField(ref _PackageLength, value); }
        public double? PackageWidth { get => _PackageWidth; set => SetField(ref _PackageWidth, value); }
        public double? PackageDepth { get => _PackageDepth; set => SetField(ref _PackageDepth, value); }

        /// <summary>
        /// Tells the base class that this tab handles shipping policies.
        /// </summary>
        protected override PolicyTypeCodeType PolicyType => PolicyTypeCodeType.FULFILLMENT;

        #endregion Properties

        public ShippingControl(MetroWindow owner, bool bizPolicies, bool isForRevise, bool setDefaultPolicies)
        {
            InitializeComponent();

            DataContext = this;
            // Kept for GetCurrency.
            ParentWindow = owner;
            SetDefaultPolicies = setDefaultPolicies;

            // Example: 3 gives Key "3" and Value 3. A policy handling time outside these ten
            // values selects nothing.
            foreach (var days in new[] { 0, 1, 2, 3, 4, 5, 10, 15, 20, 30 })
                HandleTimeValues.Add(new KeyValueType(days.ToString(), days));

            // The first blank row for the domestic services.
            DomesticShippingServices.Add(new ShippingServiceDisplayType());
        }

        #region Public Methods

        /// <summary>
        /// Loads the site's services, locations and packages, the account's rate tables and
        /// discount profiles, and the shipping policies. Without site data the window is asked to
        /// load it again.
        /// </summary>
        public async void InitControl()
        {
            try
            {
                var details = ManageData.EbayDetails;

                // Only the services are checked; missing location or package collections just
                // leave those lists empty.
                if (details?.ShippingServiceCollection == null)
                {
                    ForceReloadEbayDetailsEvent?.Invoke(this, EventArgs.Empty);
                    return;
                }

                // Domestic and international services are split by their international flag. Only
                // services valid for the selling flow are kept.
                ShippingServiceList = details.ShippingServiceCollection.Where(x => x.ValidForSellingFlow && !x.InternationalService).ToList();
                IntlShippingServiceList = details.ShippingServiceCollection.Where(x => x.ValidForSellingFlow && x.InternationalService).ToList();
                OnPropertyChanged(nameof(ShippingServiceList));
                OnPropertyChanged(nameof(IntlShippingServiceList));

                // "None" and "Worldwide" are dropped from the ship-to choices; international
                // services fall back to "Worldwide" on their own in AddServiceOptions.
                SetLocationOptions(ShipToLocationOptions, details.ShippingLocationCollection?
                    .Where(x => x.ShippingLocation != "None" && x.ShippingLocation != "Worldwide")
                    .Select(x => new LocationOption { Location = x.ShippingLocation, Description = x.Description }));
                // SetLocationOptions keeps ticks already made when the lists are loaded again.
                SetLocationOptions(ExcludeLocationOptions, details.ExcludeShippingLocationCollection?
                    .Select(x => new LocationOption { Location = x.Location, Description = x.Description }));

                PackageCollection.Clear();
                foreach (var package in details.ShippingPackageCollection ?? new List<ShippingPackageDetailsType>())
                    PackageCollection.Add(package);

                // Rate tables and discount profiles must exist before the policies load, because
                // ApplyPolicy looks them up by id.
                await LoadAccountShippingData();
                // A default is chosen only when requested and no policy is set yet.
                await LoadPolicies(SetDefaultPolicies && SelectedPolicy == null);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ShowToast(ManageData.FindResource("somethingwentwrong"));
            }
        }

        public void ClearControl()
        {
            DomesticShippingType = ShippingTypeCodeType.Flat;
            InternationalShippingType = ShippingTypeCodeType.Flat;
            InternationalShippingEnabled = false;
            // Reset to the single blank row, as in the constructor.
            DomesticShippingServices.Clear();
            DomesticShippingServices.Add(new ShippingServiceDisplayType());
            InternationalShippingServices.Clear();
            PackagingHandlingCosts = null;
            IntlPackagingHandlingCosts = null;
            DomesticRateTableChecked = false;
            IntlRateTableChecked = false;
            DomesticRateTable = null;
            IntlRateTable = null;
            SelectedDomesticDiscountProfile = null;
            SelectedIntlDiscountProfile = null;
            DomesticFlatCalcDiscountChecked = false;
            IntlFlatCalcDiscountChecked = false;
            DomesticPromotionShippingProfileChecked = false;
            IntlPromotionShippingProfileChecked = false;
            ExcludeShippingLocationChecked = false;
            GSPChecked = false;
            SelectedHandleTime = null;
            // Unticks every location and empties the package fields; the loaded lists themselves
            // stay.
            SetShipToLocations(null);
            SetExcludeLocations(null);
            SetShippingPackageDetails(null);
            // The field is written directly and the change raised by hand, so clearing does not go
            // through the setter.
            _SelectedPolicy = null;
            OnPropertyChanged(nameof(SelectedPolicy));
        }

        public override void SetDefaultPolicy()
        {
            // Goes through the setter, so the default policy also fills the fields.
            SelectedPolicy = PolicyService.DefaultFulfillmentPolicy();
        }

        public override AbstractPolicyType GetPolicyDetailsType()
        {
            return SelectedPolicy;
        }

        /// <summary>
        /// Domestic (intl false) or international shipping type of an item's combined type; the
        /// international part also switches international shipping on.
        /// </summary>
        public void SetShippingType(ShippingTypeCodeType type, bool intl)
        {
            // Example: FlatDomesticCalculatedInternational gives a flat domestic part, Free gives
            // Flat, and FreightFlat gives Freight. Any other type is taken as it is.
            if (!intl)
            {
                DomesticShippingType = type switch
                {
                    ShippingTypeCodeType.FlatDomesticCalculatedInternational => ShippingTypeCodeType.Flat,
                    ShippingTypeCodeType.CalculatedDomesticFlatInternational => ShippingTypeCodeType.Calculated,
                    ShippingTypeCodeType.Free => ShippingTypeCodeType.Flat,
                    ShippingTypeCodeType.FreightFlat => ShippingTypeCodeType.Freight,
                    _ => type
                };
                return;
            }

            // Example: FlatDomesticCalculatedInternational or Calculated gives a calculated
            // international part; every other type, such as CalculatedDomesticFlatInternational,
            // gives Flat.
            InternationalShippingEnabled = true;
            InternationalShippingType = type switch
            {
                ShippingTypeCodeType.FlatDomesticCalculatedInternational => ShippingTypeCodeType.Calculated,
                ShippingTypeCodeType.Calculated => ShippingTypeCodeType.Calculated,
                _ => ShippingTypeCodeType.Flat
            };
        }

        /// <summary>
        /// Builds the shipping details from the fields. With reqCheck a missing domestic service
        /// is reported and null returned.
        /// </summary>
        public ShippingDetailsType GetShippingDetails(bool reqCheck)
        {
            // All amounts in the result use this currency.
            var currency = GetCurrency();
            var details = new ShippingDetailsType
            {
                ShippingServiceOptions = new List<ShippingServiceOptionsType>(),
                GlobalShipping = GSPChecked
            };

            if (DomesticShippingType == ShippingTypeCodeType.NotSpecified)
            {
                // Pickup only: sent as the site's pickup service at no cost.
                var pickup = ShippingServiceList.FirstOrDefault(x => x.ShippingServiceOption?.Contains("Pickup") == true);
                // When the site has no pickup service, the type is NotSpecified and no service
                // options are sent.
                details.ShippingType = pickup == null ? ShippingTypeCodeType.NotSpecified : ShippingTypeCodeType.Flat;

                if (pickup != null)
                {
                    details.ShippingServiceOptions.Add(new ShippingServiceOptionsType
                    {
                        ShippingService = pickup.ShippingServiceOption,
                        ShippingServicePriority = 1,
                        ShippingServiceCost = new AmountType { CurrencyID = currency, Value = 0 }
                    });
                }
            }
            else
            {
                // Blank rows are skipped.
                var services = DomesticShippingServices.Where(x => x.ShippingService != null).ToList();

                // Without reqCheck, no services are not an error; the details are built with an
                // empty service list.
                if (!services.Any() && reqCheck)
                {
                    ShowToast(ManageData.FindResource("youhavetofilloutmandatoryfields"));
                    return null;
                }

                // Joins the domestic and international types, so the intl services must already be
                // set in the fields.
                details.ShippingType = CombinedShippingType();
                AddServiceOptions(details.ShippingServiceOptions, services, currency, DomesticCalculatedShippingSelected, false);

                // A null cost fails the "> 0" test, so nothing is sent.
                if (DomesticCalculatedShippingSelected && PackagingHandlingCosts > 0)
                {
                    // Shared with the international handling cost below, so both can end up in the
                    // same object.
                    details.CalculatedShippingRate ??= new CalculatedShippingRateType();
                    details.CalculatedShippingRate.PackagingHandlingCosts = new AmountType { CurrencyID = currency, Value = PackagingHandlingCosts.Value };
                }
            }

            if (InternationalShippingEnabled)
            {
                var services = InternationalShippingServices.Where(x => x.ShippingService != null).ToList();

                // With international shipping on but no services chosen, no international list is
                // sent, and CombinedShippingType ignores the international type too.
                if (services.Any())
                {
                    details.InternationalShippingServiceOption = new List<ShippingServiceOptionsType>();
                    AddServiceOptions(details.InternationalShippingServiceOption, services, currency, InternationalCalculatedShippingSelected, true);
                }

                // As on the domestic side, sent only for calculated shipping with a cost above
                // zero.
                if (InternationalCalculatedShippingSelected && IntlPackagingHandlingCosts > 0)
                {
                    details.CalculatedShippingRate ??= new CalculatedShippingRateType();
                    details.CalculatedShippingRate.InternationalPackagingHandlingCosts = new AmountType { CurrencyID = currency, Value = IntlPackagingHandlingCosts.Value };
                }
            }

            // An international table counts only while international shipping is on.
            if (DomesticRateTableChecked || (InternationalShippingEnabled && IntlRateTableChecked))
            {
                details.RateTableDetails = new RateTableDetailsType();

                // Without a chosen table the account's default table is used.
                if (DomesticRateTableChecked)
                {
                    // A chosen table is sent by its id.
                    if (DomesticRateTable != null) details.RateTableDetails.DomesticRateTableId = DomesticRateTable.RateTableId;
                    else details.RateTableDetails.DomesticRateTable = "Default";
                }

                if (InternationalShippingEnabled && IntlRateTableChecked)
                {
                    if (IntlRateTable != null) details.RateTableDetails.InternationalRateTableId = IntlRateTable.RateTableId;
                    else details.RateTableDetails.InternationalRateTable = "Default";
                }
            }

            // The domestic promotional flag is always sent, ticked or not.
            details.PromotionalShippingDiscount = DomesticPromotionShippingProfileChecked;
            // A profile is sent only when the box is ticked and a profile is chosen.
            if (DomesticFlatCalcDiscountChecked && SelectedDomesticDiscountProfile != null)
                details.ShippingDiscountProfileID = SelectedDomesticDiscountProfile.DiscountProfileID;

            // The international discount settings are sent only while international shipping is
            // on.
            if (InternationalShippingEnabled)
            {
                details.InternationalPromotionalShippingDiscount = IntlPromotionShippingProfileChecked;
                if (IntlFlatCalcDiscountChecked && SelectedIntlDiscountProfile != null)
                    details.InternationalShippingDiscountProfileID = SelectedIntlDiscountProfile.DiscountProfileID;
            }

            if (ExcludeShippingLocationChecked)
            {
                // Only the ticked locations are sent; ticked with none chosen sends nothing.
                var excluded = ExcludeLocationOptions.Where(x => x.IsChecked).Select(x => x.Location).ToList();
                if (excluded.Any())
                    details.ExcludeShipToLocation = excluded;
            }

            return details;
        }

        /// <summary>
        /// The ticked additional ship-to locations (only with international shipping).
        /// </summary>
        public List<string> GetShipToLocations()
        {
            // With international shipping off, ticked locations are ignored and an empty list is
            // returned.
            if (!InternationalShippingEnabled)
                return new List<string>();

            return ShipToLocationOptions.Where(x => x.IsChecked).Select(x => x.Location).ToList();
        }

        public void SetShipToLocations(List<string> locations)
        {
            // A null list unticks everything, because "== true" turns a missing result into false.
            foreach (var option in ShipToLocationOptions)
                option.IsChecked = locations?.Contains(option.Location) == true;

            // Rebuilds the list so that the new ticks show.
            RefreshOptions(ShipToLocationOptions);
        }

        public void SetExcludeLocations(List<string> locations)
        {
            foreach (var option in ExcludeLocationOptions)
                option.IsChecked = locations?.Contains(option.Location) == true;

            RefreshOptions(ExcludeLocationOptions);
        }

        /// <summary>
        /// Package type, weight (kg and g) and size (cm); null when nothing is filled in.
        /// </summary>
        public ShipPackageDetailsType GetShippingPackageDetails()
        {
            // Returns null only when no package and no measure is set; the irregular flag alone
            // does not count.
            if (SelectedPackage == null && PackageWeightMajor == null && PackageWeightMinor == null
                && PackageLength == null && PackageWidth == null && PackageDepth == null)
                return null;

            // Each value that is not set becomes a null measure, so only filled values are sent.
            var details = new ShipPackageDetailsType
            {
                ShippingIrregular = PackageIrregular,
                WeightMajor = Measure(PackageWeightMajor, "kg"),
                WeightMinor = Measure(PackageWeightMinor, "gr"),
                PackageLength = Measure(PackageLength, "cm"),
                PackageWidth = Measure(PackageWidth, "cm"),
                PackageDepth = Measure(PackageDepth, "cm")
            };

            // The package code is taken from the chosen package entry.
            if (SelectedPackage != null)
                details.ShippingPackage = SelectedPackage.ShippingPackage;

            return details;
        }

        public void SetShippingPackageDetails(ShipPackageDetailsType details)
        {
            // The package is found by its code; a code not in PackageCollection leaves no package
            // selected.
            SelectedPackage = details == null ? null : PackageCollection.FirstOrDefault(x => x.ShippingPackage == details.ShippingPackage);
            // Null details reset the flag and all measures.
            PackageIrregular = details?.ShippingIrregular ?? false;
            PackageWeightMajor = details?.WeightMajor?.Value;
            PackageWeightMinor = details?.WeightMinor?.Value;
            PackageLength = details?.PackageLength?.Value;
            PackageWidth = details?.PackageWidth?.Value;
            PackageDepth = details?.PackageDepth?.Value;
        }

        #endregion Public Methods

        #region Private Methods

        protected override void RefillPolicies(string currentId)
        {
            // Refilled in place from PolicyService.FulfillmentPolicies.
            FulfillmentPolicies.Clear();
            foreach (var policy in PolicyService.FulfillmentPolicies)
                FulfillmentPolicies.Add(policy);

            // Written to the field so that refilling does not run ApplyPolicy and overwrite the
            // fields. A current id that is null or gone leaves no policy selected.
            _SelectedPolicy = FulfillmentPolicies.FirstOrDefault(x => currentId != null && x.FulfillmentPolicyID == currentId);
            OnPropertyChanged(nameof(SelectedPolicy));
        }

        protected override string PolicyId(AbstractPolicyType policy)
        {
            // Null for a policy of another type.
            return (policy as FulfillmentPolicyType)?.FulfillmentPolicyID;
        }

        /// <summary>
        /// Rate tables and discount profiles of the account; missing ones leave the lists empty.
        /// </summary>
        private async System.Threading.Tasks.Task LoadAccountShippingData()
        {
            // Requests use the site from the settings and the current account.
            var context = new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);

            // The two loads are in separate try blocks, so a failed rate table request still lets
            // the discount profiles load.
            try
            {
                var rateTables = await new GetRateTableRequest(context).Execute();
                DomesticRateTables.Clear();
                IntlRateTables.Clear();

                foreach (var table in rateTables?.RateTables ?? new List<RateTableType>())
                {
                    // Tables are split by locality; tables of any other locality are left out.
                    if (table.Locality == "DOMESTIC") DomesticRateTables.Add(table);
                    else if (table.Locality == "INTERNATIONAL") IntlRateTables.Add(table);
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }

            try
            {
                var profiles = await new GetShippingDiscountProfilesRequest(context).Execute();
                DiscountProfileCollection.Clear();

                // Only the flat shipping discount profiles are offered.
                foreach (var profile in profiles?.FlatShippingDiscount?.DiscountProfile ?? new List<DiscountProfileType>())
                    DiscountProfileCollection.Add(profile);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Fills the fields from a shipping policy: handling time, services per option, handling
        /// costs, rate tables, discount profiles, global shipping and locations.
        /// </summary>
        private void ApplyPolicy(FulfillmentPolicyType policy)
        {
            // When the policy has no handling time, the previous selection stays.
            if (policy.HandlingTime != null)
                SelectedHandleTime = HandleTimeValues.FirstOrDefault(x => (int)x.Value == policy.HandlingTime.Value);

            GSPChecked = policy.GlobalShipping;

            // Only the first option of each type is used.
            var domestic = policy.ShippingOptions?.FirstOrDefault(x => x.OptionType == ShippingOptionTypeCode.DOMESTIC);
            var intl = policy.ShippingOptions?.FirstOrDefault(x => x.OptionType == ShippingOptionTypeCode.INTERNATIONAL);

            // Without a domestic option only the service rows are reset; the domestic type, costs,
            // table and discount keep their earlier values.
            DomesticShippingServices.Clear();
            if (domestic != null)
            {
                DomesticShippingType = ToShippingType(domestic.CostType);
                ApplyServices(domestic, DomesticShippingServices, ShippingServiceList);
                PackagingHandlingCosts = domestic.PackageHandlingCost?.DoubleValue();
                // Ticked whenever the policy names a table. The table stays null if its id is not
                // among the account's tables, which GetShippingDetails then sends as "Default".
                DomesticRateTableChecked = !string.IsNullOrEmpty(domestic.RateTableId);
                DomesticRateTable = DomesticRateTables.FirstOrDefault(x => x.RateTableId == domestic.RateTableId);
                DomesticPromotionShippingProfileChecked = domestic.ShippingPromotionOffered;
                SelectedDomesticDiscountProfile = DiscountProfileCollection.FirstOrDefault(x => x.DiscountProfileID == domestic.ShippingDiscountProfileId);
                // The discount box is ticked only when the profile id is found among the loaded
                // profiles.
                DomesticFlatCalcDiscountChecked = SelectedDomesticDiscountProfile != null;
            }
            // Keeps at least one row to fill in.
            if (!DomesticShippingServices.Any())
                DomesticShippingServices.Add(new ShippingServiceDisplayType());

            InternationalShippingServices.Clear();
            // International shipping is switched on exactly when the policy has an international
            // option.
            InternationalShippingEnabled = intl != null;
            if (intl != null)
            {
                // Any international cost type other than calculated becomes Flat, since the
                // international list offers only those two.
                InternationalShippingType = ToShippingType(intl.CostType) == ShippingTypeCodeType.Calculated ? ShippingTypeCodeType.Calculated : ShippingTypeCodeType.Flat;
                ApplyServices(intl, InternationalShippingServices, IntlShippingServiceList);
                IntlPackagingHandlingCosts = intl.PackageHandlingCost?.DoubleValue();
                IntlRateTableChecked = !string.IsNullOrEmpty(intl.RateTableId);
                IntlRateTable = IntlRateTables.FirstOrDefault(x => x.RateTableId == intl.RateTableId);
                IntlPromotionShippingProfileChecked = intl.ShippingPromotionOffered;
                SelectedIntlDiscountProfile = DiscountProfileCollection.FirstOrDefault(x => x.DiscountProfileID == intl.ShippingDiscountProfileId);
                IntlFlatCalcDiscountChecked = SelectedIntlDiscountProfile != null;
            }

            SetShipToLocations(policy.ShipToLocations?.RegionIncluded?.Select(x => x.RegionName).ToList());
            var excluded = policy.ShipToLocations?.RegionExcluded?.Select(x => x.RegionName).ToList();
            // The exclusion box is ticked only when the policy excludes at least one region.
            ExcludeShippingLocationChecked = excluded?.Any() == true;
            SetExcludeLocations(excluded);
        }

        private static void ApplyServices(ShippingOption option, ObservableCollection<ShippingServiceDisplayType> target, List<ShippingServiceHelperType> serviceList)
        {
            // Rows follow SortOrder. A service code unknown to the site list gives a row with no
            // service, which is skipped when reading.
            foreach (var service in (option.ShippingServices ?? new List<ShippingService>()).OrderBy(x => x.SortOrder))
            {
                target.Add(new ShippingServiceDisplayType
                {
                    ShippingService = serviceList.FirstOrDefault(x => x.ShippingServiceOption == service.ShippingServiceCode),
                    ShippingServiceCost = service.ShippingCost?.DoubleValue() ?? 0,
                    AdditionalShippingServiceCost = service.AdditionalShippingCost?.DoubleValue() ?? 0,
                    IsFreeShipping = service.FreeShipping,
                    ShippingLocations = service.ShipToLocations?.RegionIncluded?.Select(x => x.RegionName).ToList()
                });
            }
        }

        private static ShippingTypeCodeType ToShippingType(ShippingCostTypeCode costType)
        {
            // Every other cost type, including flat, maps to Flat.
            return costType switch
            {
                ShippingCostTypeCode.CALCULATED => ShippingTypeCodeType.Calculated,
                ShippingCostTypeCode.NOT_SPECIFIED => ShippingTypeCodeType.NotSpecified,
                _ => ShippingTypeCodeType.Flat
            };
        }

        /// <summary>
        /// The item's shipping type from the domestic and international types, e.g. flat at home
        /// and calculated abroad gives FlatDomesticCalculatedInternational.
        /// </summary>
        private ShippingTypeCodeType CombinedShippingType()
        {
            // The international type counts only when international shipping is on and at least
            // one international service is chosen.
            if (InternationalShippingEnabled && InternationalShippingServices.Any(x => x.ShippingService != null))
            {
                if (DomesticShippingType == ShippingTypeCodeType.Flat && InternationalShippingType == ShippingTypeCodeType.Calculated)
                    return ShippingTypeCodeType.FlatDomesticCalculatedInternational;

                if (DomesticShippingType == ShippingTypeCodeType.Calculated && InternationalShippingType == ShippingTypeCodeType.Flat)
                    return ShippingTypeCodeType.CalculatedDomesticFlatInternational;
            }

            // Example: Calculated at home and abroad gives Calculated, while Flat at home and Flat
            // abroad gives Flat.
            return DomesticShippingType;
        }

        /// <summary>
        /// Services in their order (priority from 1). Calculated services carry no cost; a free
        /// service costs 0. International services ship worldwide unless they name locations.
        /// </summary>
        private static void AddServiceOptions(List<ShippingServiceOptionsType> target, List<ShippingServiceDisplayType> services, CurrencyCodeType currency, bool calculated, bool intl)
        {
            // Priority follows the row order: the first service gets 1, the second 2, and so on.
            for (int i = 0; i < services.Count; i++)
            {
                var service = services[i];
                var option = new ShippingServiceOptionsType
                {
                    ShippingService = service.ShippingService.ShippingServiceOption,
                    ShippingServicePriority = i + 1
                };

                // Calculated services get no cost; free ones send 0 for both costs.
                if (!calculated)
                {
                    option.ShippingServiceCost = new AmountType { CurrencyID = currency, Value = service.IsFreeShipping ? 0 : service.ShippingServiceCost };
                    option.ShippingServiceAdditionalCost = new AmountType { CurrencyID = currency, Value = service.IsFreeShipping ? 0 : service.AdditionalShippingServiceCost };
                }

                if (intl)
                    option.ShipToLocation = service.ShippingLocations?.Count > 0 ? service.ShippingLocations : new List<string> { "Worldwide" };

                target.Add(option);
            }
        }

        private CurrencyCodeType GetCurrency()
        {
            var site = (ParentWindow as ManageItem)?.SelectedSite;
            // EUR when the parent is not a ManageItem or it has no site selected.
            return site == null ? CurrencyCodeType.EUR : CurrencyUtility.GetDefaultCurrencyCodeType(site.SiteName);
        }

        private static MeasureType Measure(double? value, string unit)
        {
            // Null keeps an unset value out of the package details.
            if (value == null)
                return null;

            // All measures are sent in the metric system.
            return new MeasureType { Value = value.Value, Unit = unit, MeasurementSystem = MeasurementSystemCodeType.Metric };
        }

        private static void SetLocationOptions(ObservableCollection<LocationOption> target, IEnumerable<LocationOption> options)
        {
            // Ticked codes are remembered so that reloading the options keeps them. Example: "EU"
            // ticked before a reload stays ticked if it is still in the new list.
            var checkedLocations = target.Where(x => x.IsChecked).Select(x => x.Location).ToList();
            target.Clear();

            foreach (var option in options ?? Enumerable.Empty<LocationOption>())
            {
                option.IsChecked = checkedLocations.Contains(option.Location);
                target.Add(option);
            }
        }

        /// <summary>
        /// The options raise no change events, so the list is refilled to show new ticks.
        /// </summary>
        private static void RefreshOptions(ObservableCollection<LocationOption> options)
        {
            // Refilling with the same objects makes the bound list show the changed IsChecked
            // values.
            var copy = options.ToList();
            options.Clear();
            copy.ForEach(options.Add);
        }

        #endregion Private Methods

        #region Event Handlers

        private void AddDomesticService_Click(object sender, RoutedEventArgs e)
        {
            // A blank row for another domestic service.
            DomesticShippingServices.Add(new ShippingServiceDisplayType());
        }

        private void AddInternationalService_Click(object sender, RoutedEventArgs e)
        {
            // A blank row for another international service.
            InternationalShippingServices.Add(new ShippingServiceDisplayType());
        }

        private void RemoveService_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is not FrameworkElement { DataContext: ShippingServiceDisplayType service })
                return;

            // A row belongs to one list, so the international list is tried only when the domestic
            // one did not hold it. Removing the last domestic row leaves none.
            if (!DomesticShippingServices.Remove(service))
                InternationalShippingServices.Remove(service);
        }

        #endregion Event Handlers
    }
}

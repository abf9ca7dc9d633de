using rensatro.Models.Events;
using rensatro.Models.Interfaces;
using rensatro.Services.Data;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for PriceFormatControl.xaml: listing type (0 auction, 1 fixed price,
    /// 2 fixed price with variations), duration, prices, quantity, best offer, VAT and options.
    /// </summary>
    public partial class PriceFormatControl : TabControlBase
    {
        private ListingDurationType _SelectedDuration;
        private double? _ItemPrice;
        private double? _ReservePrice;
        private double? _BuyItNowPrice;
        private double? _Quantity;
        private double? _OriginalRetailPrice;
        private double? _LotSize;
        private double? _MinimumBestOfferPrice;
        private double? _AutoAcceptBestOfferPrice;
        private bool _BestOfferEnabled;
        private bool _BestOfferAccepted;
        private bool _BestOfferChecked;
        private bool _BestOfferAutoAcceptEnabled;
        private bool _BestOfferAutoDeclineEnabled;
        private bool _VATEnabled;
        private float _VATProperty;
        private bool? _AllowEbayPlus = false;
        private bool? _AutoPay = false;
        private bool? _PrivateListing = false;
        private bool? _CashOnPickup = false;
        private bool _EnableItemPrice = true;
        private bool _EnableReservePrice = true;
        private bool _EnableBuyItNowPrice = true;
        private bool _VariationEnabled;
        private bool _UseBusinessPolicies;

        public event EventHandler ForceReloadEbayDetailsEvent;
        public event EventHandler<SetTabControlEventArgs> SetTabControlEvent;
        public event EventHandler<SetVariationStatusEventArgs> ManageVariationStatusEvent;

        #region Properties

        /// <summary>
        /// The item window, holding whether the category accepts variations and whether they are on.
        /// </summary>
        public IPriceFormatControl ParentControl { get; set; }

        public bool ViewLoaded { get; set; }

        public ObservableCollection<ListingDurationType> Durations { get; set; } = new ObservableCollection<ListingDurationType>();

        public ListingDurationType SelectedDuration { get => _SelectedDuration; set => SetField(ref _SelectedDuration, value); }
        public double? ItemPrice { get => _ItemPrice; set => SetField(ref _ItemPrice, value); }
        public double? ReservePrice { get => _ReservePrice; set => SetField(ref _ReservePrice, value); }
        public double? BuyItNowPrice { get => _BuyItNowPrice; set => SetField(ref _BuyItNowPrice, value); }
        public double? Quantity { get => _Quantity; set => SetField(ref _Quantity, value); }
        public double? OriginalRetailPrice { get => _OriginalRetailPrice; set => SetField(ref _OriginalRetailPrice, value); }
        public double? LotSize { get => _LotSize; set => SetField(ref _LotSize, value); }
        public double? MinimumBestOfferPrice { get => _MinimumBestOfferPrice; set => SetField(ref _MinimumBestOfferPrice, value); }
        public double? AutoAcceptBestOfferPrice { get => _AutoAcceptBestOfferPrice; set => SetField(ref _AutoAcceptBestOfferPrice, value); }

        /// <summary>
        /// The category offers best offer; otherwise the whole block is hidden.
        /// </summary>
        public bool BestOfferAccepted { get => _BestOfferAccepted; set => SetField(ref _BestOfferAccepted, value); }

        /// <summary>
        /// The best offer box can be used (false when locked for a revise).
        /// </summary>
        public bool BestOfferEnabled
        {
            get => _BestOfferEnabled;
            set { if (SetField(ref _BestOfferEnabled, value)) OnPropertyChanged(nameof(BestOfferOptionsEnabled)); }
        }

        /// <summary>
        /// The seller accepts best offers for this item.
        /// </summary>
        public bool BestOfferChecked
        {
            get => _BestOfferChecked;
            set { if (SetField(ref _BestOfferChecked, value)) OnPropertyChanged(nameof(BestOfferOptionsEnabled)); }
        }

        public bool BestOfferOptionsEnabled => BestOfferEnabled && BestOfferChecked;

        public bool BestOfferAutoAcceptEnabled { get => _BestOfferAutoAcceptEnabled; set => SetField(ref _BestOfferAutoAcceptEnabled, value); }
        public bool BestOfferAutoDeclineEnabled { get => _BestOfferAutoDeclineEnabled; set => SetField(ref _BestOfferAutoDeclineEnabled, value); }
        public bool VATEnabled { get => _VATEnabled; set => SetField(ref _VATEnabled, value); }

        public float VATProperty
        {
            get => _VATProperty;
            set { if (SetField(ref _VATProperty, value)) OnPropertyChanged(nameof(VATValue)); }
        }

        /// <summary>
        /// VATProperty for the number box, which works in double.
        /// </summary>
        public double? VATValue
        {
            get => _VATProperty;
            set => VATProperty = (float)(value ?? 0);
        }

        public bool? AllowEbayPlus { get => _AllowEbayPlus; set => SetField(ref _AllowEbayPlus, value); }
        public bool? AutoPay { get => _AutoPay; set => SetField(ref _AutoPay, value); }
        public bool? PrivateListing { get => _PrivateListing; set => SetField(ref _PrivateListing, value); }
        public bool? CashOnPickup { get => _CashOnPickup; set => SetField(ref _CashOnPickup, value); }
        public bool EnableItemPrice { get => _EnableItemPrice; set => SetField(ref _EnableItemPrice, value); }
        public bool EnableReservePrice { get => _EnableReservePrice; set => SetField(ref _EnableReservePrice, value); }
        public bool EnableBuyItNowPrice { get => _EnableBuyItNowPrice; set => SetField(ref _EnableBuyItNowPrice, value); }

        /// <summary>
        /// With business policies the payment is chosen by policy, so cash on pickup is not set here.
        /// </summary>
        public bool UseBusinessPolicies
        {
            get => _UseBusinessPolicies;
            set { if (SetField(ref _UseBusinessPolicies, value)) OnPropertyChanged(nameof(InlinePaymentEnabled)); }
        }

        public bool InlinePaymentEnabled => !UseBusinessPolicies;

        /// <summary>
        /// Set by the window after variations were switched on or off. Switching them off leaves
        /// the variation listing type for the type the user picked.
        /// </summary>
        public bool VariationEnabled
        {
            get => _VariationEnabled;
            set
            {
                if (!SetField(ref _VariationEnabled, value))
                    return;

                if (!value && CmbListingType.SelectedIndex == 2)
                    CmbListingType.SelectedIndex = PendingListingTypeIndex ?? 1;

                PendingListingTypeIndex = null;
                UpdateModes();
            }
        }

        public bool AuctionMode => CmbListingType.SelectedIndex == 0;
        public bool FixedPriceMode => CmbListingType.SelectedIndex == 1;
        public bool SingleItemMode => CmbListingType.SelectedIndex < 2;

        /// <summary>
        /// The listing type the user chose while variations still had to be switched off.
        /// </summary>
        private int? PendingListingTypeIndex { get; set; }

        private int LastListingTypeIndex { get; set; } = -1;

        #endregion Properties

        public PriceFormatControl(IPriceFormatControl parent, bool IsForRevise)
        {
            InitializeComponent();

            DataContext = this;
            ParentControl = parent;

            CmbListingType.SelectedIndex = 1;

            Loaded += (s, e) => ViewLoaded = true;
        }

        #region Methods

        /// <summary>
        /// Fills the durations of the chosen listing type, keeping the chosen duration when it is
        /// still offered. Without loaded site data the window is asked to load it.
        /// </summary>
        public void InitControl()
        {
            if (ManageData.EbayDetails == null)
            {
                ForceReloadEbayDetailsEvent?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (CmbListingType.SelectedIndex < 0)
                CmbListingType.SelectedIndex = 1;

            UpdateDurations();
        }

        public void ClearControl()
        {
            ItemPrice = null;
            ReservePrice = null;
            BuyItNowPrice = null;
            Quantity = null;
            OriginalRetailPrice = null;
            LotSize = null;
            MinimumBestOfferPrice = null;
            AutoAcceptBestOfferPrice = null;
            BestOfferChecked = false;
            VATEnabled = false;
            VATProperty = 0;
            AutoPay = false;
            PrivateListing = false;
            CashOnPickup = false;
            EnableItemPrice = true;
            EnableReservePrice = true;
            EnableBuyItNowPrice = true;
            CmbListingType.IsEnabled = true;
            CmbDuration.IsEnabled = true;
            CmbListingType.SelectedIndex = 1;
        }

        private void UpdateDurations()
        {
            var current = SelectedDuration?.CodeType;
            var durations = CmbListingType.SelectedIndex == 0 ? ListingDurationType.AuctionDurations() : ListingDurationType.FixedPriceDurations();

            Durations.Clear();
            foreach (var duration in durations)
                Durations.Add(duration);

            SelectedDuration = Durations.FirstOrDefault(x => x.CodeType == current) ?? Durations.LastOrDefault();
        }

        private void UpdateModes()
        {
            OnPropertyChanged(nameof(AuctionMode));
            OnPropertyChanged(nameof(FixedPriceMode));
            OnPropertyChanged(nameof(SingleItemMode));
        }

        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// Choosing the variation type switches variations on (when the category accepts them);
        /// leaving it asks the window to switch them off, which may be cancelled. Changes made
        /// from code only update the durations.
        /// </summary>
        private void CmbListingType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var index = CmbListingType.SelectedIndex;
            var previous = LastListingTypeIndex;
            LastListingTypeIndex = index;

            if (Durations != null)
                UpdateDurations();

            UpdateModes();

            var byUser = CmbListingType.IsDropDownOpen || CmbListingType.IsKeyboardFocusWithin;

            if (!byUser || ParentControl == null || index == previous)
                return;

            if (index == 2 && !ParentControl.VariationEnabled)
            {
                if (!ParentControl.VariationAccepted)
                {
                    CmbListingType.SelectedIndex = previous;
                    return;
                }

                ManageVariationStatusEvent?.Invoke(this, new SetVariationStatusEventArgs { VariationEnabled = true });
            }
            else if (index != 2 && previous == 2 && ParentControl.VariationEnabled)
            {
                // The variation type stays until the window has switched variations off.
                PendingListingTypeIndex = index;
                CmbListingType.SelectedIndex = 2;
                ManageVariationStatusEvent?.Invoke(this, new SetVariationStatusEventArgs { VariationEnabled = false });
            }
        }

        private void ShowVariations_Click(object sender, RoutedEventArgs e)
        {
            SetTabControlEvent?.Invoke(this, new SetTabControlEventArgs { SelectionIndex = 6 });
        }

        #endregion Event Handlers
    }
}

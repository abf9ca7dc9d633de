using rensatro.Models;
using rensatro.Models.Ebay.Account;
using rensatro.Models.Events;
using rensatro.Services;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using TradingReturnPolicyType = rensatro.Models.Ebay.ReturnPolicyType;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for ReturnsControl.xaml: the return policy and the return terms built
    /// from it (domestic and international).
    /// </summary>
    public partial class ReturnsControl : UserControl, INotifyPropertyChanged
    {
        private ReturnPolicyType _SelectedPolicy;
        private bool? _DomesticReturnsEnabled = false;
        private bool? _IntlReturnsEnabled = false;
        private KeyStringValueType _SelectedDomesticReturnsWithin;
        private KeyStringValueType _SelectedDomesticShippingCostPaidBy;
        private KeyStringValueType _SelectedDomesticRefund;
        private KeyStringValueType _SelectedIntlReturnsWithin;
        private KeyStringValueType _SelectedIntlShippingCostPaidBy;
        private KeyStringValueType _SelectedIntlRefund;
        private string _ReturnInstructions;
        private bool _DisableView;

        public event EventHandler<PolicyActionEventArgs> PolicyActionEvent;
        public event EventHandler ForceReloadEbayDetailsEvent;

        #region Properties

        public bool UseBusinessPolicies { get; set; }

        public bool IsForRevise { get; set; }

        public bool SetDefaultPolicies { get; set; }

        public bool ViewLoaded { get; set; }

        /// <summary>
        /// With business policies the terms come from the policy and are shown read-only.
        /// </summary>
        public bool DisableView
        {
            get => _DisableView;
            set { if (SetField(ref _DisableView, value)) OnPropertyChanged(nameof(InlineEnabled)); }
        }

        public bool InlineEnabled => !DisableView;

        public ObservableCollection<ReturnPolicyType> ReturnPolicies { get; set; } = new ObservableCollection<ReturnPolicyType>();

        /// <summary>
        /// Choosing a policy fills the terms below from it.
        /// </summary>
        public ReturnPolicyType SelectedPolicy
        {
            get => _SelectedPolicy;
            set
            {
                if (SetField(ref _SelectedPolicy, value) && value != null)
                    ApplyPolicy(value);
            }
        }

        /// <summary>
        /// eBay's return periods (Key is the Trading code).
        /// </summary>
        public List<KeyStringValueType> ReturnsWithinValues { get; } = new List<KeyStringValueType>
        {
            new KeyStringValueType("Days_14", "14"),
            new KeyStringValueType("Days_30", "30"),
            new KeyStringValueType("Days_60", "60")
        };

        public List<KeyStringValueType> ShippingCostPaidByValues { get; } = new List<KeyStringValueType>
        {
            new KeyStringValueType("Buyer", "Buyer"),
            new KeyStringValueType("Seller", "Seller")
        };

        public List<KeyStringValueType> RefundValues { get; } = new List<KeyStringValueType>
        {
            new KeyStringValueType("MoneyBack", "Money back"),
            new KeyStringValueType("MoneyBackOrReplacement", "Money back or replacement"),
            new KeyStringValueType("MoneyBackOrExchange", "Money back or exchange")
        };

        public bool? DomesticReturnsEnabled { get => _DomesticReturnsEnabled; set => SetField(ref _DomesticReturnsEnabled, value); }
        public bool? IntlReturnsEnabled { get => _IntlReturnsEnabled; set => SetField(ref _IntlReturnsEnabled, value); }
        public KeyStringValueType SelectedDomesticReturnsWithin { get => _SelectedDomesticReturnsWithin; set => SetField(ref _SelectedDomesticReturnsWithin, value); }
        public KeyStringValueType SelectedDomesticShippingCostPaidBy { get => _SelectedDomesticShippingCostPaidBy; set => SetField(ref _SelectedDomesticShippingCostPaidBy, value); }
        public KeyStringValueType SelectedDomesticRefund { get => _SelectedDomesticRefund; set => SetField(ref _SelectedDomesticRefund, value); }
        public KeyStringValueType SelectedIntlReturnsWithin { get => _SelectedIntlReturnsWithin; set => SetField(ref _SelectedIntlReturnsWithin, value); }
        public KeyStringValueType SelectedIntlShippingCostPaidBy { get => _SelectedIntlShippingCostPaidBy; set => SetField(ref _SelectedIntlShippingCostPaidBy, value); }
        public KeyStringValueType SelectedIntlRefund { get => _SelectedIntlRefund; set => SetField(ref _SelectedIntlRefund, value); }
        public string ReturnInstructions { get => _ReturnInstructions; set => SetField(ref _ReturnInstructions, value); }

        #endregion Properties

        public ReturnsControl(bool bizPolicies, bool IsForRevise, bool setDefaultPolicies)
        {
            InitializeComponent();

            DataContext = this;
            UseBusinessPolicies = bizPolicies;
            this.IsForRevise = IsForRevise;
            SetDefaultPolicies = setDefaultPolicies;

            Loaded += (s, e) => ViewLoaded = true;
        }

        #region Public Methods

        /// <summary>
        /// Loads the return policies; without site data the window is asked to load it again.
        /// </summary>
        public async void InitControl()
        {
            try
            {
                if (ManageData.EbayDetails == null)
                {
                    ForceReloadEbayDetailsEvent?.Invoke(this, EventArgs.Empty);
                    return;
                }

                await LoadPolicies(SetDefaultPolicies && SelectedPolicy == null);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        public void ClearControl()
        {
            DomesticReturnsEnabled = false;
            IntlReturnsEnabled = false;
            SelectedDomesticReturnsWithin = null;
            SelectedDomesticShippingCostPaidBy = null;
            SelectedDomesticRefund = null;
            SelectedIntlReturnsWithin = null;
            SelectedIntlShippingCostPaidBy = null;
            SelectedIntlRefund = null;
            ReturnInstructions = null;
            _SelectedPolicy = null;
            OnPropertyChanged(nameof(SelectedPolicy));
        }

        public void SetDefaultPolicy()
        {
            SelectedPolicy = PolicyService.DefaultReturnPolicy();
        }

        /// <summary>
        /// Reloads the policies (after they were edited). The chosen policy stays when it still
        /// exists; otherwise the default is chosen only with setDefaultPolicy.
        /// </summary>
        public async void SyncPolicies(bool setDefaultPolicy)
        {
            try
            {
                await PolicyService.LoadPolicies();
                await LoadPolicies(false);

                if (SelectedPolicy == null && setDefaultPolicy)
                    SetDefaultPolicy();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        public AbstractPolicyType GetPolicyDetailsType()
        {
            return SelectedPolicy;
        }

        /// <summary>
        /// The Trading return terms: "ReturnsNotAccepted" when returns are off, otherwise the
        /// chosen period, payer and refund; the international terms only when enabled.
        /// </summary>
        public TradingReturnPolicyType GetTradingReturnType()
        {
            var policy = new TradingReturnPolicyType
            {
                Description = string.IsNullOrWhiteSpace(ReturnInstructions) ? null : ReturnInstructions
            };

            if (DomesticReturnsEnabled == true)
            {
                policy.ReturnsAcceptedOption = "ReturnsAccepted";
                policy.ReturnsWithinOption = SelectedDomesticReturnsWithin?.Key;
                policy.ShippingCostPaidByOption = SelectedDomesticShippingCostPaidBy?.Key;
                policy.RefundOption = SelectedDomesticRefund?.Key;
            }
            else
            {
                policy.ReturnsAcceptedOption = "ReturnsNotAccepted";
            }

            if (IntlReturnsEnabled == true)
            {
                policy.InternationalReturnsAcceptedOption = "ReturnsAccepted";
                policy.InternationalReturnsWithinOption = SelectedIntlReturnsWithin?.Key;
                policy.InternationalShippingCostPaidByOption = SelectedIntlShippingCostPaidBy?.Key;
                policy.InternationalRefundOption = SelectedIntlRefund?.Key;
            }
            else
            {
                policy.InternationalReturnsAcceptedOption = "ReturnsNotAccepted";
            }

            return policy;
        }

        #endregion Public Methods

        #region Private Methods

        private async System.Threading.Tasks.Task LoadPolicies(bool setDefault)
        {
            if (!PolicyService.PoliciesLoaded)
                await PolicyService.LoadPolicies();

            var currentId = SelectedPolicy?.ReturnPolicyID;

            ReturnPolicies.Clear();
            foreach (var policy in PolicyService.ReturnPolicies)
                ReturnPolicies.Add(policy);

            // The list holds new objects after a reload, so the choice is found again by ID.
            _SelectedPolicy = ReturnPolicies.FirstOrDefault(x => currentId != null && x.ReturnPolicyID == currentId);
            OnPropertyChanged(nameof(SelectedPolicy));

            if (SelectedPolicy == null && setDefault)
                SetDefaultPolicy();
        }

        /// <summary>
        /// Fills the terms from a return policy; the international terms follow the domestic
        /// ones unless the policy overrides them.
        /// </summary>
        private void ApplyPolicy(ReturnPolicyType policy)
        {
            ReturnInstructions = policy.ReturnInstructions;
            DomesticReturnsEnabled = policy.ReturnsAccepted;
            SelectedDomesticReturnsWithin = ReturnsWithinValues.FirstOrDefault(x => x.Key == policy.ReturnPeriod?.GetReturnWithinValue());
            SelectedDomesticShippingCostPaidBy = ToPayer(policy.ReturnShippingCostPayer);
            SelectedDomesticRefund = ToRefund(policy.ReturnMethod);

            var intl = policy.InternationalOverride;
            IntlReturnsEnabled = intl?.ReturnsAccepted ?? policy.ReturnsAccepted;
            SelectedIntlReturnsWithin = ReturnsWithinValues.FirstOrDefault(x => x.Key == (intl?.ReturnPeriod ?? policy.ReturnPeriod)?.GetReturnWithinValue());
            SelectedIntlShippingCostPaidBy = ToPayer(intl?.ReturnShippingCostPayer ?? policy.ReturnShippingCostPayer);
            SelectedIntlRefund = ToRefund(intl?.ReturnMethod ?? policy.ReturnMethod);
        }

        private KeyStringValueType ToPayer(ReturnShippingCostPayerCode? payer)
        {
            return payer switch
            {
                ReturnShippingCostPayerCode.BUYER => ShippingCostPaidByValues.First(x => x.Key == "Buyer"),
                ReturnShippingCostPayerCode.SELLER => ShippingCostPaidByValues.First(x => x.Key == "Seller"),
                _ => null
            };
        }

        private KeyStringValueType ToRefund(ReturnMethodCode? method)
        {
            return method switch
            {
                ReturnMethodCode.REPLACEMENT => RefundValues.First(x => x.Key == "MoneyBackOrReplacement"),
                ReturnMethodCode.EXCHANGE => RefundValues.First(x => x.Key == "MoneyBackOrExchange"),
                _ => RefundValues.First(x => x.Key == "MoneyBack")
            };
        }

        #endregion Private Methods

        #region Event Handlers

        private void PolicyDetails_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedPolicy == null)
                return;

            PolicyActionEvent?.Invoke(this, new PolicyActionEventArgs
            {
                PolicyId = SelectedPolicy.ReturnPolicyID,
                Type = PolicyTypeCodeType.RETURN,
                Action = ActionCodeType.Details
            });
        }

        private void ManagePolicies_Click(object sender, RoutedEventArgs e)
        {
            PolicyActionEvent?.Invoke(this, new PolicyActionEventArgs
            {
                PolicyId = SelectedPolicy?.ReturnPolicyID,
                Type = PolicyTypeCodeType.RETURN,
                Action = ActionCodeType.Manage
            });
        }

        #endregion Event Handlers

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion INotifyPropertyChanged
    }
}

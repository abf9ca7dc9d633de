/*
 * Edits the return terms of an item. Choosing one of the account's return policies fills the
 * domestic and international fields through ApplyPolicy. GetTradingReturnType turns those fields
 * back into a Trading return policy, using the Keys of the fixed option lists as codes. Loading
 * and syncing of policies run through the PolicyTabControl base, which this class serves through
 * the RefillPolicies, PolicyId, SetDefaultPolicy and PolicyType overrides. InitControl needs
 * ManageData.EbayDetails; without it, InitControl raises ForceReloadEbayDetailsEvent and loads
 * nothing.
 */
using rensatro.Models;
using rensatro.Models.Ebay.Account;
using rensatro.Services;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TradingReturnPolicyType = rensatro.Models.Ebay.ReturnPolicyType;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for ReturnsControl.xaml: the return policy and the return terms built
    /// from it (domestic and international).
    /// </summary>
    public partial class ReturnsControl : PolicyTabControl
    {
        /// <summary>
        /// The chosen policy. RefillPolicies and ClearControl write this field directly, so
        /// ApplyPolicy runs only when the user or SetDefaultPolicy sets the property.
        /// </summary>
        private ReturnPolicyType _SelectedPolicy;
        /// <summary>
        /// Starts false, so a fresh control reports "ReturnsNotAccepted". Null also counts as off,
        /// because GetTradingReturnType tests for true.
        /// </summary>
        private bool? _DomesticReturnsEnabled = false;
        private bool? _IntlReturnsEnabled = false;
        private KeyStringValueType _SelectedDomesticReturnsWithin;
        private KeyStringValueType _SelectedDomesticShippingCostPaidBy;
        private KeyStringValueType _SelectedDomesticRefund;
        private KeyStringValueType _SelectedIntlReturnsWithin;
        private KeyStringValueType _SelectedIntlShippingCostPaidBy;
        private KeyStringValueType _SelectedIntlRefund;
        private string _ReturnInstructions;

        /// <summary>
        /// Raised by InitControl when there is no site data.
        /// </summary>
        public event EventHandler ForceReloadEbayDetailsEvent;

        #region Properties

        /// <summary>
        /// Refilled in place by RefillPolicies from PolicyService.ReturnPolicies.
        /// </summary>
        public ObservableCollection<ReturnPolicyType> ReturnPolicies { get; set; } = new ObservableCollection<ReturnPolicyType>();

        /// <summary>
        /// Choosing a policy fills the terms below from it.
        /// </summary>
        public ReturnPolicyType SelectedPolicy
        {
            get => _SelectedPolicy;
            set
            {
                // Setting the same policy again does not reapply it, so edits made after choosing
                // it survive. Null leaves the fields unchanged.
                if (SetField(ref _SelectedPolicy, value) && value != null)
                    ApplyPolicy(value);
            }
        }

        /// <summary>
        /// eBay's return periods (Key is the Trading code).
        /// </summary>
        public List<KeyStringValueType> ReturnsWithinValues => ReturnsWithinOptions;

        /// <summary>
        /// Also offered by the business-policies window.
        /// </summary>
        public static List<KeyStringValueType> ReturnsWithinOptions { get; } = new List<KeyStringValueType>
        {
            new KeyStringValueType("Days_14", "14"),
            new KeyStringValueType("Days_30", "30"),
            new KeyStringValueType("Days_60", "60")
        };

        /// <summary>
        /// Key is the payer code written to the Trading policy; Value is the text shown.
        /// </summary>
        public List<KeyStringValueType> ShippingCostPaidByValues { get; } = new List<KeyStringValueType>
        {
            new KeyStringValueType("Buyer", "Buyer"),
            new KeyStringValueType("Seller", "Seller")
        };

        /// <summary>
        /// Key is the refund code written to the Trading policy; Value is the text shown.
        /// </summary>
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

        /// <summary>
        /// Tells the base class which kind of policy this tab handles.
        /// </summary>
        protected override PolicyTypeCodeType PolicyType => PolicyTypeCodeType.RETURN;

        #endregion Properties

        public ReturnsControl(bool bizPolicies, bool IsForRevise, bool setDefaultPolicies)
        {
            InitializeComponent();

            DataContext = this;
            // Read by InitControl to decide whether a default policy is chosen.
            SetDefaultPolicies = setDefaultPolicies;
        }

        #region Public Methods

        /// <summary>
        /// Loads the return policies; without site data the window is asked to load it again.
        /// </summary>
        public async void InitControl()
        {
            try
            {
                // Without site data the policies are not loaded; the event asks for a reload
                // instead.
                if (ManageData.EbayDetails == null)
                {
                    ForceReloadEbayDetailsEvent?.Invoke(this, EventArgs.Empty);
                    return;
                }

                // A default is chosen only when requested and no policy is set yet, so a policy
                // chosen before loading is kept.
                await LoadPolicies(SetDefaultPolicies && SelectedPolicy == null);
            }
            catch (Exception ex)
            {
                // Because the method is async void, its caller cannot observe failures; they are
                // only logged.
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
            // The field is written directly and the change raised by hand, so the binding shows no
            // policy without going through the setter.
            _SelectedPolicy = null;
            OnPropertyChanged(nameof(SelectedPolicy));
        }

        public override void SetDefaultPolicy()
        {
            // Goes through the setter, so the default policy also fills the fields.
            SelectedPolicy = PolicyService.DefaultReturnPolicy();
        }

        /// <summary>
        /// Reloads the policies (after they were edited). The item window passes whether a hosted
        /// item is revised: only when it is not is the default chosen for a policy that is gone.
        /// </summary>
        public new void SyncPolicies(bool isHostedItemRevise)
        {
            base.SyncPolicies(!isHostedItemRevise);
        }

        public override AbstractPolicyType GetPolicyDetailsType()
        {
            // Null when no policy is chosen.
            return SelectedPolicy;
        }

        /// <summary>
        /// The Trading return terms: "ReturnsNotAccepted" when returns are off, otherwise the
        /// chosen period, payer and refund; the international terms only when enabled.
        /// </summary>
        public TradingReturnPolicyType GetTradingReturnType()
        {
            // Blank instructions are sent as no description.
            var policy = new TradingReturnPolicyType
            {
                Description = string.IsNullOrWhiteSpace(ReturnInstructions) ? null : ReturnInstructions
            };

            if (DomesticReturnsEnabled == true)
            {
                policy.ReturnsAcceptedOption = "ReturnsAccepted";
                // A period, payer or refund not chosen is left null.
                policy.ReturnsWithinOption = SelectedDomesticReturnsWithin?.Key;
                policy.ShippingCostPaidByOption = SelectedDomesticShippingCostPaidBy?.Key;
                policy.RefundOption = SelectedDomesticRefund?.Key;
            }
            else
            {
                // When returns are off, the period, payer and refund stay unset even if they were
                // chosen.
                policy.ReturnsAcceptedOption = "ReturnsNotAccepted";
            }

            if (IntlReturnsEnabled == true)
            {
                // The international fields are filled only when international returns are on.
                policy.InternationalReturnsAcceptedOption = "ReturnsAccepted";
                policy.InternationalReturnsWithinOption = SelectedIntlReturnsWithin?.Key;
                policy.InternationalShippingCostPaidByOption = SelectedIntlShippingCostPaidBy?.Key;
                policy.InternationalRefundOption = SelectedIntlRefund?.Key;
            }
            else
            {
                // When international returns are off, the international period, payer and refund
                // stay unset.
                policy.InternationalReturnsAcceptedOption = "ReturnsNotAccepted";
            }

            return policy;
        }

        #endregion Public Methods

        #region Private Methods

        protected override void RefillPolicies(string currentId)
        {
            ReturnPolicies.Clear();
            foreach (var policy in PolicyService.ReturnPolicies)
                ReturnPolicies.Add(policy);

            // No policy is selected when currentId is null or no longer in the list. Example:
            // currentId "7" with no policy of that id leaves the selection empty. Writing the
            // field keeps ApplyPolicy from overwriting the user's fields.
            _SelectedPolicy = ReturnPolicies.FirstOrDefault(x => currentId != null && x.ReturnPolicyID == currentId);
            OnPropertyChanged(nameof(SelectedPolicy));
        }

        protected override string PolicyId(AbstractPolicyType policy)
        {
            // Null for a policy of another type.
            return (policy as ReturnPolicyType)?.ReturnPolicyID;
        }

        /// <summary>
        /// Fills the terms from a return policy; the international terms follow the domestic
        /// ones unless the policy overrides them.
        /// </summary>
        private void ApplyPolicy(ReturnPolicyType policy)
        {
            ReturnInstructions = policy.ReturnInstructions;
            // The domestic switch follows the policy's accepted flag.
            DomesticReturnsEnabled = policy.ReturnsAccepted;
            // The period is matched against the three Keys; a value matching none of them leaves
            // the period empty.
            SelectedDomesticReturnsWithin = ReturnsWithinValues.FirstOrDefault(x => x.Key == policy.ReturnPeriod?.GetReturnWithinValue());
            SelectedDomesticShippingCostPaidBy = ToPayer(policy.ReturnShippingCostPayer);
            SelectedDomesticRefund = ToRefund(policy.ReturnMethod);

            var intl = policy.InternationalOverride;
            // Example: without an international override, the international terms mirror the
            // domestic ones field by field. With an override, each override value that is set
            // replaces the domestic one.
            IntlReturnsEnabled = intl?.ReturnsAccepted ?? policy.ReturnsAccepted;
            SelectedIntlReturnsWithin = ReturnsWithinValues.FirstOrDefault(x => x.Key == (intl?.ReturnPeriod ?? policy.ReturnPeriod)?.GetReturnWithinValue());
            SelectedIntlShippingCostPaidBy = ToPayer(intl?.ReturnShippingCostPayer ?? policy.ReturnShippingCostPayer);
            SelectedIntlRefund = ToRefund(intl?.ReturnMethod ?? policy.ReturnMethod);
        }

        private KeyStringValueType ToPayer(ReturnShippingCostPayerCode? payer)
        {
            // A null or unknown payer leaves the payer empty.
            return payer switch
            {
                ReturnShippingCostPayerCode.BUYER => ShippingCostPaidByValues.First(x => x.Key == "Buyer"),
                ReturnShippingCostPayerCode.SELLER => ShippingCostPaidByValues.First(x => x.Key == "Seller"),
                _ => null
            };
        }

        private KeyStringValueType ToRefund(ReturnMethodCode? method)
        {
            // Unlike the payer, a null or unknown method still selects "MoneyBack".
            return method switch
            {
                ReturnMethodCode.REPLACEMENT => RefundValues.First(x => x.Key == "MoneyBackOrReplacement"),
                ReturnMethodCode.EXCHANGE => RefundValues.First(x => x.Key == "MoneyBackOrExchange"),
                _ => RefundValues.First(x => x.Key == "MoneyBack")
            };
        }

        #endregion Private Methods
    }
}

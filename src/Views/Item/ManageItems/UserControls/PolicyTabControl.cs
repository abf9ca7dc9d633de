using rensatro.Models.Ebay.Account;
using rensatro.Models.Events;
using rensatro.Services;
using rensatro.Services.Data;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Base of the shipping and the return tab: the account's policies of one type, the chosen
    /// one and the read-only view while business policies supply the details.
    /// </summary>
    public abstract class PolicyTabControl : TabControlBase
    {
        private bool _DisableView;

        public event EventHandler<PolicyActionEventArgs> PolicyActionEvent;

        #region Properties

        /// <summary>
        /// Select the default policy when the control is initialised without one.
        /// </summary>
        public bool SetDefaultPolicies { get; set; }

        public bool ViewLoaded { get; set; }

        /// <summary>
        /// With business policies the details come from the policy and are shown read-only.
        /// </summary>
        public bool DisableView
        {
            get => _DisableView;
            set { if (SetField(ref _DisableView, value)) OnPropertyChanged(nameof(InlineEnabled)); }
        }

        public bool InlineEnabled => !DisableView;

        /// <summary>
        /// FULFILLMENT or RETURN.
        /// </summary>
        protected abstract PolicyTypeCodeType PolicyType { get; }

        #endregion Properties

        protected PolicyTabControl()
        {
            Loaded += (s, e) => ViewLoaded = true;
        }

        #region Methods

        /// <summary>
        /// The chosen policy; null when none is chosen.
        /// </summary>
        public abstract AbstractPolicyType GetPolicyDetailsType();

        public abstract void SetDefaultPolicy();

        /// <summary>
        /// Reloads the policies (after they were edited). The chosen policy stays when it still
        /// exists; otherwise the default is chosen only with setDefaultPolicy.
        /// </summary>
        public async void SyncPolicies(bool setDefaultPolicy)
        {
            try
            {
                await PolicyService.LoadPolicies();
                await LoadPolicies(setDefaultPolicy);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ShowToast(ManageData.FindResource("somethingwentwrong"));
            }
        }

        /// <summary>
        /// Fills the list from the loaded policies (loading them first when needed). The list
        /// holds new objects after a reload, so the chosen policy is found again by its ID; with
        /// setDefault the default is chosen when it is gone.
        /// </summary>
        public async Task LoadPolicies(bool setDefault)
        {
            if (!PolicyService.PoliciesLoaded)
                await PolicyService.LoadPolicies();

            RefillPolicies(PolicyId(GetPolicyDetailsType()));

            if (GetPolicyDetailsType() == null && setDefault)
                SetDefaultPolicy();
        }

        /// <summary>
        /// Refills the list from PolicyService and chooses the policy with the given ID again
        /// (none when null or gone) without applying it to the fields.
        /// </summary>
        protected abstract void RefillPolicies(string currentId);

        /// <summary>
        /// The policy's ID; null for no policy.
        /// </summary>
        protected abstract string PolicyId(AbstractPolicyType policy);

        #endregion Methods

        #region Event Handlers

        protected void PolicyDetails_Click(object sender, RoutedEventArgs e)
        {
            if (GetPolicyDetailsType() == null)
                return;

            RaisePolicyAction(ActionCodeType.Details);
        }

        protected void ManagePolicies_Click(object sender, RoutedEventArgs e)
        {
            RaisePolicyAction(ActionCodeType.Manage);
        }

        private void RaisePolicyAction(ActionCodeType action)
        {
            PolicyActionEvent?.Invoke(this, new PolicyActionEventArgs
            {
                PolicyId = PolicyId(GetPolicyDetailsType()),
                Type = PolicyType,
                Action = action
            });
        }

        #endregion Event Handlers
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using rensatro.Models.Ebay.Account;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Services
{
    /// <summary>
    /// Holds the seller's payment, shipping (fulfillment) and return policies of the current site,
    /// loaded from the back-end and shared by every item window.
    /// </summary>
    public static class PolicyService
    {
        #region Properties

        public static List<PaymentPolicyType> PaymentPolicies { get; private set; } = new();

        public static List<FulfillmentPolicyType> FulfillmentPolicies { get; private set; } = new();

        public static List<ReturnPolicyType> ReturnPolicies { get; private set; } = new();

        /// <summary>
        /// True once LoadPolicies has filled the lists.
        /// </summary>
        public static bool PoliciesLoaded { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Loads all three policy lists for the account's site. A list that fails to load stays
        /// as it was; the failure is passed on.
        /// </summary>
        public static async Task LoadPolicies()
        {
            RequestContext context() => new(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);

            GetPaymentPoliciesResponse payment = await new GetPaymentPoliciesRequest(context()).Execute();
            PaymentPolicies = payment?.PaymentPolicies ?? new();

            GetFulfillmentPoliciesResponse fulfillment = await new GetFulfillmentPoliciesRequest(context()).Execute();
            FulfillmentPolicies = fulfillment?.FulfillmentPolicies ?? new();

            GetReturnPoliciesResponse returns = await new GetReturnPoliciesRequest(context()).Execute();
            ReturnPolicies = returns?.ReturnPolicies ?? new();

            PaymentPolicies.ForEach(x => x.InitDisplayName());
            FulfillmentPolicies.ForEach(x => x.InitDisplayName());
            ReturnPolicies.ForEach(x => x.InitDisplayName());

            PoliciesLoaded = true;
        }

        /// <summary>
        /// The ID of the site-wide default payment policy, or of the first policy when none is
        /// marked default; 0 without payment policies.
        /// </summary>
        public static long DefaultPaymentPolicyId()
        {
            PaymentPolicyType policy = PaymentPolicies.FirstOrDefault(x => x.IsDefault()) ?? PaymentPolicies.FirstOrDefault();
            return policy?.LongID() ?? 0;
        }

        /// <summary>
        /// The default shipping policy, or the first one; null without shipping policies.
        /// </summary>
        public static FulfillmentPolicyType DefaultFulfillmentPolicy()
        {
            return FulfillmentPolicies.FirstOrDefault(x => x.IsDefault()) ?? FulfillmentPolicies.FirstOrDefault();
        }

        /// <summary>
        /// The default return policy, or the first one; null without return policies.
        /// </summary>
        public static ReturnPolicyType DefaultReturnPolicy()
        {
            return ReturnPolicies.FirstOrDefault(x => x.IsDefault()) ?? ReturnPolicies.FirstOrDefault();
        }

        #endregion
    }
}

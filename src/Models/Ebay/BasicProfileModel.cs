/*
 * Models for business policy profiles: lists of payment, return-policy and shipping profiles, each
 * inheriting shared identity fields from AbstractProfileType. The base class treats a profile as
 * the default by reading only the first entry of its CategoryGroups. InitDisplayName uses that
 * check to build the stored label, the profile name plus a localized suffix looked up through
 * ManageData.FindResource. The other classes only hold the policy details.
 */
using rensatro.Models.Ebay.Trading;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace rensatro.Models.Ebay
{
    public class PaymentProfileList
    {
        public List<PaymentProfile> PaymentProfile { get; set; }
    }

    public class ReturnPolicyProfileList
    {
        public List<ReturnPolicyProfile> ReturnPolicyProfile { get; set; }
    }

    public class ShippingPolicyProfiles
    {
        public List<ShippingPolicyProfile> ShippingPolicyProfile { get; set; }
    }
#nullable enable
    [Serializable]
    public abstract class AbstractProfileType
    {
        public string ProfileName { get; set; }

        public long ProfileId { get; set; }

        public string ProfileType { get; set; }

        public string ProfileDesc { get; set; }

        public int SiteId { get; set; }

        public string DisplayName { get; set; }

        public CategoryGroups CategoryGroups { get; set; }

        /// <summary>
        /// Returns the Default flag of the first category group only. A null CategoryGroup list
        /// gives false through ?. and ??, while a null CategoryGroups (NullReferenceException) or
        /// an empty list (First throws InvalidOperationException) is caught and also gives false.
        /// Example: groups [{Default:false},{Default:true}] give false, because the second entry is
        /// never read.
        /// </summary>
        public bool IsDefault()
        {
            try
            {
                return CategoryGroups.CategoryGroup?.First().Default ?? false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// DisplayName is reset from ProfileName before anything is appended, so repeated calls do
        /// not stack the suffix. Example: "Standard" with a default first group becomes "Standard "
        /// followed by the resource text for key defaultprofileinclam, while a non-default profile
        /// stays "Standard". The value is stored, not computed, so call this again after
        /// ProfileName or CategoryGroups change.
        /// </summary>
        public void InitDisplayName()
        {
            this.DisplayName = this.ProfileName;

            if (IsDefault()) this.DisplayName += " " + ManageData.FindResource("defaultprofileinclam");
        }
    }
#nullable disable
    [Serializable]
    public class CategoryGroups
    {
        public List<CategoryGroup> CategoryGroup { get; set; }
    }

    [Serializable]
    public class CategoryGroup
    {
        public string Name { get; set; }
        public bool Default { get; set; }
    }

    [Serializable]
    public class PaymentProfile : AbstractProfileType
    {
        public PaymentInfo PaymentInfo { get; set; }
    }
    [Serializable]
    public class PaymentInfo
    {
        public List<BuyerPaymentMethodCodeType> AcceptedPaymentMethod { get; set; }

        public string PayPalEmailAddress { get; set; }

        public string PaymentInstructions { get; set; }

        public bool ImmediatePay { get; set; }
    }

    [Serializable]
    public class ReturnPolicyProfile : AbstractProfileType
    {
        public ReturnPolicyInfo ReturnPolicyInfo { get; set; }
        /// <summary>
        /// Domestic and international return terms are two separate instances of the same type.
        /// </summary>
        public ReturnPolicyInfo InternationalReturnPolicyInfo { get; set; }
    }

    [Serializable]
    public class ReturnPolicyInfo
    {
        public string Description { get; set; }

        public string ShippingCostPaidByOption { get; set; }

        public string ReturnsWithinOption { get; set; }

        public string ReturnsAcceptedOption { get; set; }

        public string RefundOption { get; set; }
    }

    [Serializable]
    public class ShippingPolicyProfile : AbstractProfileType
    {
        public ShippingPolicyInfo ShippingPolicyInfo { get; set; }
    }

    [Serializable]
    public class ShippingPolicyInfo
    {
        public string ShippingPolicyName { get; set; }

        public string DomesticShippingType { get; set; }

        public string IntlShippingType { get; set; }

        public int DispatchTimeMax { get; set; }

        public string ShippingOption { get; set; }

        public ShippingProfileDiscountInfo ShippingProfileDiscountInfo { get; set; }

        public List<ShippingPolicyInfoService> DomesticShippingPolicyInfoService { get; set; }

        public string IntlRateTable { get; set; }

        public string DomesticRateTable { get; set; }

        public string ShippingPolicyCurrency { get; set; }

        public bool GlobalShipping { get; set; }

        public ShippingPolicyIdentity ShippingPolicyIdentity { get; set; }

        public List<string> ExcludeShipToLocation { get; set; }

        public List<string> ShipToLocations { get; set; }

        public List<ShippingPolicyInfoService> IntlShippingPolicyInfoService { get; set; }
    }

    [Serializable]
    public class ShippingProfileDiscountInfo
    {
        /// <summary>
        /// The discount profile ids are longs that read 0 when unset, and the Apply flags are kept
        /// separately for domestic and international.
        /// </summary>
        public long DomesticFlatCalcDiscountProfileId { get; set;}
        public long IntlFlatCalcDiscountProfileId { get; set;}
        public bool ApplyDomesticPromoShippingProfile { get; set;}
        public bool ApplyIntlPromoShippingProfile { get; set;}
    }

    [Serializable]
    public class ShippingPolicyIdentity
    {
        public string ShippingPolicyId { get; set; }
        public string ShippingPolicyVersionId { get; set; }
    }

    [Serializable]
    public class ShippingPolicyInfoService
    {
        public List<string> ShipToLocation { get; set; }
        public string ShippingService { get; set; }
        /// <summary>
        /// The ordering key is only stored here and no list is sorted by it, so consumers that need
        /// the order must sort by SortOrderId themselves.
        /// </summary>
        public int SortOrderId { get; set; }

        public ShippingServiceCost ShippingServiceAdditionalCost { get; set; }

        public ShippingServiceCost ShippingServiceCost { get; set; }

        public bool FreeShipping { get; set; }

        public bool FastShipping { get; set; }
    }

    [Serializable]
    public class ShippingServiceCost
    {
        public string CurrencyId { get; set; }
        /// <summary>
        /// Value is a double paired with a currency code string, and no conversion or rounding is
        /// applied here.
        /// </summary>
        public double Value { get; set; }
    }
}

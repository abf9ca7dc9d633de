/*
 * Models which listing features a category allows, and the site-wide defaults for the same
 * features. Each feature in CategoryFeatureType pairs a value with a Specified flag that its
 * setter turns on, so a reader can tell a value that was assigned from a default that never was.
 * SiteDefaults holds the same features as plain properties with no flags, plus listing durations.
 * ConditionValues lists the conditions a category offers, each as a numeric ID with a display
 * name.
 */
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Helper;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class CategoryFeatureType
    {
        public string CategoryID { get; set; }

        /// <summary>
        /// A private backing property is used instead of an auto-property because the public setter
        /// must also raise the matching Specified flag; the setter never clears that flag, only a
        /// direct assignment does.
        /// </summary>
        private bool _bestOfferEnabled { get; set; }
        public bool BestOfferEnabled { get { return _bestOfferEnabled; } set { _bestOfferEnabled = value; BestOfferEnabledSpecified = true; } }
        /// <summary>
        /// Stays false until BestOfferEnabled is assigned, even when it is assigned false; so false
        /// with the flag true means the feature is off, while false with the flag false means no
        /// value was given.
        /// </summary>
        public bool BestOfferEnabledSpecified { get; set; }
        private bool _bestOfferAutoDeclineEnabled { get; set; }
        public bool BestOfferAutoDeclineEnabled { get { return _bestOfferAutoDeclineEnabled; } set { _bestOfferAutoDeclineEnabled = value; BestOfferAutoDeclineEnabledSpecified = true; } }
        public bool BestOfferAutoDeclineEnabledSpecified { get; set; }
        private bool _bestOfferAutoAcceptEnabled { get; set; }
        public bool BestOfferAutoAcceptEnabled { get { return _bestOfferAutoAcceptEnabled; } set { _bestOfferAutoAcceptEnabled = value; BestOfferAutoAcceptEnabledSpecified = true; } }
        public bool BestOfferAutoAcceptEnabledSpecified { get; set; }
        private bool _variationsEnabled { get; set; }
        public bool VariationsEnabled { get { return _variationsEnabled; } set { _variationsEnabled = value; VariationsEnabledSpecified = true; } }
        public bool VariationsEnabledSpecified { get; set; }
        
        /// <summary>
        /// Enum features follow the same pattern: reading before any assignment returns
        /// default(ItemCompatibilityEnabledCodeType), and only the Specified flag shows that it was
        /// never set.
        /// </summary>
        private ItemCompatibilityEnabledCodeType _itemCompatibilityEnabled { get; set; }
        public ItemCompatibilityEnabledCodeType ItemCompatibilityEnabled { get { return _itemCompatibilityEnabled; } set { _itemCompatibilityEnabled = value; ItemCompatibilityEnabledSpecified = true; } }
        public bool ItemCompatibilityEnabledSpecified { get; set; }

        private ConditionEnabledCodeType _conditionEnabled { get; set; }
        public ConditionEnabledCodeType ConditionEnabled { get { return _conditionEnabled; } set { _conditionEnabled = value; ConditionEnabledSpecified = true; } }
        public bool ConditionEnabledSpecified { get; set; }

        /// <summary>
        /// EAN, UPC and ISBN share one enum type, but each keeps its own backing value and
        /// Specified flag.
        /// </summary>
        private ProductIdentiferEnabledCodeType _eanEnabled { get; set; }
        public ProductIdentiferEnabledCodeType EANEnabled { get { return _eanEnabled; } set { _eanEnabled = value; EANEnabledSpecified = true; } }
        public bool EANEnabledSpecified { get; set; }

        private ProductIdentiferEnabledCodeType _upcEnabled { get; set; }
        public ProductIdentiferEnabledCodeType UPCEnabled { get { return _upcEnabled; } set { _upcEnabled = value; UPCEnabledSpecified = true; } }
        public bool UPCEnabledSpecified { get; set; }

        private ProductIdentiferEnabledCodeType _isbnEnabled { get; set; }
        public ProductIdentiferEnabledCodeType ISBNEnabled { get { return _isbnEnabled; } set { _isbnEnabled = value; ISBNEnabledSpecified = true; } }
        public bool ISBNEnabledSpecified { get; set; }

        /// <summary>
        /// ConditionValues has no Specified flag; it stays null until assigned.
        /// </summary>
        public ConditionValuesType ConditionValues { get; set; }
    }

    public class ConditionValuesType
    {
        public List<ConditionType> Condition { get; set; }
    }
    public class ConditionType
    {
        public int ID { get; set; }
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// Unlike CategoryFeatureType, SiteDefaults is marked Serializable and has no Specified flags,
    /// so every feature reads as a value even when never assigned.
    /// </summary>
    [System.Serializable]
    public class SiteDefaults {
        public bool BestOfferEnabled { get; set; }
        public bool BestOfferAutoAcceptEnabled { get; set; }
        public bool BestOfferAutoDeclineEnabled { get; set; }
        public bool VariationsEnabled { get; set; }
        public ProductIdentiferEnabledCodeType EANEnabled { get; set; }
        public ProductIdentiferEnabledCodeType UPCEnabled { get; set; }
        public ProductIdentiferEnabledCodeType ISBNEnabled { get; set; }
        public ConditionEnabledCodeType ConditionEnabled { get; set; }
        public ItemCompatibilityEnabledCodeType ItemCompatibilityEnabled { get; set; }
        public List<ListingDurations> ListingDurations { get; set; }
    }
}

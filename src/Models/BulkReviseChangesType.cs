/*
 * Gathers the changes one bulk revise should apply to listings, and builds the list of review
 * entries that describes those changes in BulkReviseProperties. Each property setter first stores
 * the raw value in its backing field. When the value counts as set, the setter passes three things
 * to SetProperty: the property's key, a label looked up through ManageData.FindResource (or a
 * fixed text), and display text. The private converters turn booleans, amounts and shipping-type
 * codes into that display text. ResetDisabledProperties works the other way round: for each entry
 * marked IsEnabled == false, it sets the matching property back to null through its setter.
 */
using rensatro.Services.Data;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using System;

namespace rensatro.Models
{
	/// <summary>
	/// Holds one bulk-revise request. Each setter stores its value and, when the value is not null
	/// (for the Delete* flags: true), records a review entry with a label and display text in
	/// BulkReviseProperties.
	/// </summary>
	[Serializable]
	public class BulkReviseChangesType
	{
        /// <summary>
        /// Json.NET skips this flag in both directions, so it is not written out, and an object
        /// read back from JSON has it false. It has no setter logic and never produces a review
        /// entry.
        /// </summary>
        [JsonIgnore]
        public bool CompareItems { get; set; }
        /// <summary>
        /// Review entries in the order their keys were first recorded. SetProperty keeps at most
        /// one entry per key: setting the same property again rewrites that entry's display value
        /// and does not add a second row.
        /// </summary>
        public List<BulkRevisePropertyType> BulkReviseProperties { get; set; }
        public BulkReviseChangesType()
        {
            // Created here because every recording setter calls SetProperty, which searches this
            // list. The list must be non-null before any property is assigned, including in object
            // initializers.
            BulkReviseProperties = new List<BulkRevisePropertyType>();
        }

        #region "public properties"

        /// <summary>
        /// Each backing field holds exactly what was last assigned, null included. The getter
        /// returns it unchanged, and the review entry is the only side effect of a set.
        /// </summary>
        private Ebay.Trading.SiteCodeType? _Site;
        public Ebay.Trading.SiteCodeType? Site 
        {
            get { return _Site; }
            set
            {
                _Site = value;
                // The value is stored before the check, so assigning null clears the field but
                // leaves any earlier review entry untouched. A nullable enum shows its member name
                // through ToString.
                if (value.HasValue)
                    SetProperty("Site", ManageData.FindResource("ebaysite"), $"{value.ToString()}");
            }
        }

        private Helper.ReplaceValueOptionsType _Title;
        public Helper.ReplaceValueOptionsType Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                // The ReplaceValueOptionsType object is kept whole. Only its
                // ReplaceValueDisplayText becomes the review text, so how the title is replaced
                // shows up in the review only as far as that text says.
                if (value != null)
                    SetProperty("Title", ManageData.FindResource("title"), $"{value.ReplaceValueDisplayText}");
            }
        }

        private Helper.ReplaceValueOptionsType _SubTitle;
        public Helper.ReplaceValueOptionsType SubTitle
        {
            get { return _SubTitle; }
            set
            {
                _SubTitle = value;
                // Same pattern as Title, under its own key, so title and subtitle changes appear
                // as two separate entries.
                if (value != null)
                    SetProperty("SubTitle", ManageData.FindResource("subtitle"), $"{value.ReplaceValueDisplayText}");
            }
        }

        private int? _ScheduleTimeEnabled;
        public int? ScheduleTimeEnabled
        {
            get { return _ScheduleTimeEnabled; }
            set
            {
                _ScheduleTimeEnabled = value;
                // The int is shown as a boolean: any value above zero displays the "enabled" text,
                // and zero or a negative value displays "disabled". For example, 1 shows enabled,
                // and both 0 and -1 show disabled.
                if (value.HasValue)
                    SetProperty("ScheduleTimeEnabled", ManageData.FindResource("processingscheduler"), $"{ConvertBooleanToDescription(value > 0 ? true : false)}");
            }
        }


        private DateTime? _ScheduleTime;
        public DateTime? ScheduleTime
        {
            get { return _ScheduleTime; }
            set
            {
                _ScheduleTime = value;
                // ToLocalTime converts UTC and Unspecified kinds as if they were UTC and leaves
                // Local values unchanged. The result is then formatted with the current culture
                // for the review text.
                if (value.HasValue)
                    SetProperty("ScheduleTime", ManageData.FindResource("processingtime"), $"{value.Value.ToLocalTime()}");
            }
        }

        private int? _ScheduledInterval;
        public int? ScheduledInterval
        {
            get { return _ScheduledInterval; }
            set
            {
                _ScheduledInterval = value;
                // Shown as the bare number with no unit. The label resource is the only context
                // the reviewer gets for what the interval measures.
                if (value.HasValue)
                    SetProperty("ScheduledInterval", ManageData.FindResource("scheduledtimeinterval"), $"{value}");
            }
        }

        /// <summary>
        /// Landet unter ebay als erste Kategorie.
        /// </summary>
        private Ebay.CategoryType _PrimaryCategory;
        public Ebay.CategoryType PrimaryCategory 
        {
            get { return _PrimaryCategory; }
            set
            {
                _PrimaryCategory = value;
                // The CategoryType object is stored for the revise, while the review shows only
                // its CategoryName. A null name interpolates to an empty display text but still
                // records the entry.
                if (value != null)
                    SetProperty("PrimaryCategory", ManageData.FindResource("firstcategory"), $"{value.CategoryName}");
            }
        }

        /// <summary>
        /// Landet unter SecondCategory als zweite Kategorie.
        /// </summary>
        private Ebay.CategoryType _SecondCategory;
        public Ebay.CategoryType SecondCategory
        {
            get { return _SecondCategory; }
            set
            {
                _SecondCategory = value;
                // Keyed separately from PrimaryCategory, so the two categories never overwrite
                // each other's review entry.
                if (value != null)
                    SetProperty("SecondCategory", ManageData.FindResource("secondcategory"), $"{value.CategoryName}");
            }
        }

        private long? _FirstShopCategoryId;
        public long? FirstShopCategoryId 
        {
            get { return _FirstShopCategoryId; }
            set
            {
                _FirstShopCategoryId = value;
                // The numeric store-category id is shown as is, not a resolved category name.
                if (value.HasValue)
                    SetProperty("FirstShopCategoryId", ManageData.FindResource("firstshopcategory"), $"{value}");
            }
        }

        private long? _SecondShopCategoryId;
        public long? SecondShopCategoryId
        {
            get { return _SecondShopCategoryId; }
            set
            {
                _SecondShopCategoryId = value;
                // Independent of FirstShopCategoryId: each has its own key and its own reset case.
                if (value.HasValue)
                    SetProperty("SecondShopCategoryId", ManageData.FindResource("secondshopcategory"), $"{value}");
            }
        }

        private Ebay.ConditionType _ItemCondition;
        public Ebay.ConditionType ItemCondition 
        {
            get { return _ItemCondition; }
            set
            {
                _ItemCondition = value;
                // The review shows the condition's DisplayName. The full ConditionType object is
                // what stays stored.
                if (value != null)
                    SetProperty("ItemCondition", ManageData.FindResource("itemcondition"), $"{value.DisplayName}");
            }
        }

        private string _ConditionDescription;
        public string ConditionDescription
        {
            get { return _ConditionDescription; }
            set
            {
                _ConditionDescription = value;
                // Only null is skipped. An empty string counts as a change and records an entry
                // with empty display text. The same holds for every string property below that
                // tests against null.
                if (value != null)
                    SetProperty("ConditionDescription", ManageData.FindResource("conditiondescription"), $"{value}");
            }
        }

        /// <summary>
        /// Only if CategoryContext supports ConditionDescriptors.
        /// If true, defines the grading scale and expected value/range for condition descriptors, such as "Good" or "C-9."
        /// Used in many categories for items that are graded.
        /// Rating system is used for e.g. CCG games cards.
        /// </summary>
        private Ebay.ConditionDescriptorsType _ConditionDescriptors;
        public Ebay.ConditionDescriptorsType ConditionDescriptors
        {
            get { return _ConditionDescriptors; }
            set
            {
                _ConditionDescriptors = value;
                // Complex objects like this have no readable summary. The review shows the fixed
                // "value cannot be displayed" resource in place of the content.
                if (value != null)
                    SetProperty("ConditionDescriptors", ManageData.FindResource("ratingsystem"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private Ebay.Trading.CountryCodeType? _Country;
        public Ebay.Trading.CountryCodeType? Country
        {
            get { return _Country; }
            set
            {
                _Country = value;
                // Displays the enum member name of the country code, not a localized country name.
                if (value.HasValue)
                    SetProperty("Country", ManageData.FindResource("country"), $"{value.ToString()}");
            }
        }


        private string _PostalCode;
        public string PostalCode
        {
            get { return _PostalCode; }
            set
            {
                _PostalCode = value;
                // Stored and shown verbatim, and recorded independently of Country and Location.
                if (value != null)
                    SetProperty("PostalCode", ManageData.FindResource("postalcode"), $"{value}");
            }
        }

        private string _Location;
        public string Location
        {
            get { return _Location; }
            set
            {
                _Location = value;
                // Any non-null text, empty included, records a Location entry.
                if (value != null)
                    SetProperty("Location", ManageData.FindResource("location"), $"{value}");
            }
        }

        private Helper.ReplaceValueOptionsType _SKU;
        public Helper.ReplaceValueOptionsType SKU //Revise only
        {
            get { return _SKU; }
            set
            {
                _SKU = value;
                // The label is the literal "SKU" and not a resource lookup, so it reads the same
                // in every UI language.
                if (value != null)
                    SetProperty("SKU", "SKU", $"{value.ReplaceValueDisplayText}");
            }
        }

        private string _PrivateNotes;
        public string PrivateNotes //Revise only
        {
            get { return _PrivateNotes; }
            set
            {
                _PrivateNotes = value;
                // Literal label again. The notes text itself is the display value, so long notes
                // show in full in the review.
                if (value != null)
                    SetProperty("PrivateNotes", "PrivateNotes", $"{value}");
            }
        }

        private string _EPID;
        public string EPID
        {
            get { return _EPID; }
            set
            {
                _EPID = value;
                // Literal, non-localized label. The identifier string is shown unchanged.
                if (value != null)
                    SetProperty("EPID", "EPID", $"{value}");
            }
        }

        private string _ProductIdentificationType;
        public string ProductIdentificationType //Revise only //EAN, ISBN, GTIN etc.
        {
            get { return _ProductIdentificationType; }
            set
            {
                _ProductIdentificationType = value;
                // The identifier type and its value are two separate properties with separate
                // keys. Setting one neither sets nor checks the other, so the review can show
                // either alone.
                if (value != null)
                    SetProperty("ProductIdentificationType", ManageData.FindResource("producttype"), $"{value}");
            }
        }

        private string _ProductIdentificationValue;
        public string ProductIdentificationValue //Revise only //Value
        {
            get { return _ProductIdentificationValue; }
            set
            {
                _ProductIdentificationValue = value;
                // Pairs with ProductIdentificationType, and its display is the raw identifier
                // string.
                if (value != null)
                    SetProperty("ProductIdentificationValue", ManageData.FindResource("productidentifier"), $"{value}");
            }
        }

        private Ebay.Energyefficiencylabel _EnergyEfficiencyDocuments;
        public Ebay.Energyefficiencylabel EnergyEfficiencyDocuments 
        {
            get { return _EnergyEfficiencyDocuments; }
            set
            {
                _EnergyEfficiencyDocuments = value;
                // Placeholder display only, since the label object has no text form in the review.
                if (value != null)
                    SetProperty("EnergyEfficiencyDocuments", ManageData.FindResource("energyefficiencydocuments"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private Ebay.ProductSafetyType _ProductSafety;
        public Ebay.ProductSafetyType ProductSafety
        {
            get { return _ProductSafety; }
            set
            {
                _ProductSafety = value;
                // Placeholder display. A delete request for the same data is recorded separately
                // through DeleteProductSafety.
                if (value != null)
                    SetProperty("ProductSafety", ManageData.FindResource("productsafety"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private bool? _DeleteProductSafety;
        public bool? DeleteProductSafety
        {
            get { return _DeleteProductSafety; }
            set
            {
                _DeleteProductSafety = value;
                // Only true records the delete entry. False and null are stored but add nothing.
                // It shares the productsafety label with ProductSafety, so two rows with the same
                // caption can appear, told apart by their display values.
                if (value == true)
                    SetProperty("DeleteProductSafety", ManageData.FindResource("productsafety"), $"{ManageData.FindResource("deleteentries")}");
            }
        }

        private Ebay.Hazmat _Hazmat;
        public Ebay.Hazmat Hazmat
        {
            get { return _Hazmat; }
            set
            {
                _Hazmat = value;
                // Placeholder display, keyed separately from DeleteHazmat.
                if (value != null)
                    SetProperty("Hazmat", ManageData.FindResource("hazmat"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private bool? _DeleteHazmat;
        public bool? DeleteHazmat
        {
            get { return _DeleteHazmat; }
            set
            {
                _DeleteHazmat = value;
                // Records only for true, with the "deleteentries" text under the hazmat label.
                if (value == true)
                    SetProperty("DeleteHazmat", ManageData.FindResource("hazmat"), $"{ManageData.FindResource("deleteentries")}");
            }
        }

        private Ebay.PersonAddressType _Manufacturer;
        public Ebay.PersonAddressType Manufacturer
        {
            get { return _Manufacturer; }
            set
            {
                _Manufacturer = value;
                // The manufacturer's address object is stored, and the review shows only the
                // placeholder.
                if (value != null)
                    SetProperty("Manufacturer", ManageData.FindResource("productmanufacturer"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private bool? _DeleteManufacturer;
        public bool? DeleteManufacturer
        {
            get { return _DeleteManufacturer; }
            set
            {
                _DeleteManufacturer = value;
                // Keyed as DeleteManufacturer but labelled like Manufacturer. The display text
                // "deleteentries" is what distinguishes the two rows.
                if (value.HasValue)
                    SetProperty("DeleteManufacturer", ManageData.FindResource("productmanufacturer"), $"{ManageData.FindResource("deleteentries")}");
            }
        }
        private List<Ebay.PersonAddressType> _ResponsiblePersons;
        public List<Ebay.PersonAddressType> ResponsiblePersons
        {
            get { return _ResponsiblePersons; }
            set
            {
                _ResponsiblePersons = value;
                // Any non-null list records, an empty one included, and the review never lists the
                // persons themselves.
                if (value != null)
                    SetProperty("ResponsiblePersons", ManageData.FindResource("euresponsiblepersons"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private bool? _DeleteResponsiblePersons;
        public bool? DeleteResponsiblePersons
        {
            get { return _DeleteResponsiblePersons; }
            set
            {
                _DeleteResponsiblePersons = value;
                // Shares the euresponsiblepersons label with ResponsiblePersons, and its own key
                // keeps it a separate entry.
                if (value.HasValue)
                    SetProperty("DeleteResponsiblePersons", ManageData.FindResource("euresponsiblepersons"), $"{ManageData.FindResource("deleteentries")}");
            }
        }
        private List<Ebay.DocumentType> _ProductDocuments;
        public List<Ebay.DocumentType> ProductDocuments
        {
            get { return _ProductDocuments; }
            set
            {
                _ProductDocuments = value;
                // An empty list still counts as a change here, because only null is skipped.
                if (value != null)
                    SetProperty("ProductDocuments", ManageData.FindResource("productdocuments"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private bool? _DeleteProductDocuments;
        public bool? DeleteProductDocuments
        {
            get { return _DeleteProductDocuments; }
            set
            {
                _DeleteProductDocuments = value;
                // Delete request for product documents, shown with the "deleteentries" text under
                // the same label as ProductDocuments.
                if (value.HasValue)
                    SetProperty("DeleteProductDocuments", ManageData.FindResource("productdocuments"), $"{ManageData.FindResource("deleteentries")}");
            }
        }
        private int? _ItemSpecificsReviseMethod;
        public int? ItemSpecificsReviseMethod
        {
            get { return _ItemSpecificsReviseMethod; }
            set
            {
                _ItemSpecificsReviseMethod = value;
                // Maps the method code to text: 0 is replace existing and insert missing, 1 is
                // replace all, 2 is delete. Any other number records the entry with an empty
                // display text, for example 3 shows "".
                if (value.HasValue)
                    SetProperty("ItemSpecificsReviseMethod", ManageData.FindResource("itemspecifics"), $"{(value == 0 ? ManageData.FindResource("replaceexistingspecificsandinsertmissing") : value == 1 ? ManageData.FindResource("replaceallspecifics") : value == 2 ? ManageData.FindResource("deletespecificsbulkrevise") : "")}");
            }
        }
        /// <summary>
        /// Plain auto-property. Assigning it records no review entry, and ResetDisabledProperties
        /// has no case for it, so it survives a reset.
        /// </summary>
        public List<Ebay.NameValueListType> ItemSpecifics { get; set; }

        private int? _ImagesReviseMethod;
        public int? ImagesReviseMethod
        {
            get { return _ImagesReviseMethod; }
            set
            {
                _ImagesReviseMethod = value;
                // Only 0 maps to "replace all images". Every other value, for example 1 or 5,
                // shows "add images and keep existing".
                if (value.HasValue)
                    SetProperty("ImagesReviseMethod", ManageData.FindResource("pictures"), $"{(value == 0 ? ManageData.FindResource("replaceallimages") : ManageData.FindResource("addimagesandkeepexisting"))}");
            }
        }
        /// <summary>
        /// Plain auto-property with no review entry and no reset case, like ItemSpecifics.
        /// </summary>
        public List<string> ImageUrls { get; set; }


        private bool? _GalleryPlusEnabled;
        public bool? GalleryPlusEnabled
        {
            get { return _GalleryPlusEnabled; }
            set
            {
                _GalleryPlusEnabled = value;
                // HasValue is checked first, so ConvertBooleanToDescription receives true or false
                // here, never null. False records a "disabled" entry and does not skip.
                if (value.HasValue)
                    SetProperty("GalleryPlusEnabled", ManageData.FindResource("galleryplus"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private Ebay.VideoDetailsType _VideoDetails;
        public Ebay.VideoDetailsType VideoDetails 
        {
            get { return _VideoDetails; }
            set
            {
                _VideoDetails = value;
                // Literal label "Video" with the placeholder display, since video details have no
                // text form.
                if (value != null)
                    SetProperty("VideoDetails", "Video", $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private bool? _DeleteVideo;
        public bool? DeleteVideo
        {
            get { return _DeleteVideo; }
            set
            {
                _DeleteVideo = value;
                // Only true records. Its label key is deletevideo, not the one VideoDetails uses,
                // and the display says the video will be deleted.
                if (value == true)
                    SetProperty("DeleteVideo", ManageData.FindResource("deletevideo"), $"{ManageData.FindResource("videowillbedeleted")}");
            }
        }

        private List<Helper.SearchReplaceType> _SearchReplaceDescription;
        public List<Helper.SearchReplaceType> SearchReplaceDescription
        {
            get { return _SearchReplaceDescription; }
            set
            {
                _SearchReplaceDescription = value;
                // The search/replace pairs are kept in full, while the review shows only the
                // placeholder and not the number of pairs.
                if (value != null)
                    SetProperty("SearchReplaceDescription", ManageData.FindResource("searchreplace"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }


        private Template.HTMLTemplate _ReplacedTemplate;
        public Template.HTMLTemplate ReplacedTemplate
        {
            get { return _ReplacedTemplate; }
            set
            {
                _ReplacedTemplate = value;
                // The review shows the template's Name, and the whole HTMLTemplate object stays
                // stored.
                if (value != null)
                    SetProperty("ReplacedTemplate", ManageData.FindResource("replacetemplate"), $"{value.Name}");
            }
        }

        private bool? _UpdateTextblocks;
        public bool? UpdateTextblocks
        {
            get { return _UpdateTextblocks; }
            set
            {
                _UpdateTextblocks = value;
                // A stored false is recorded as "disabled", so the review shows an explicit no as
                // well as a yes.
                if (value.HasValue)
                    SetProperty("UpdateTextblocks", ManageData.FindResource("updatetextblocks"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private List<Template.XPathReplaceType> _XPathReplace;
        public List<Template.XPathReplaceType> XPathReplace
        {
            get { return _XPathReplace; }
            set
            {
                _XPathReplace = value;
                // The display is the operations label with the item count in brackets. For
                // example, three entries show the operations text followed by " (3)", and an empty
                // list shows " (0)".
                if (value != null)
                    SetProperty("XPathReplace", ManageData.FindResource("xpathreplace"), $"{ManageData.FindResource("operations")} ({value.Count()})");
            }
        }

        private string _Duration;
        public string Duration
        {
            get { return _Duration; }
            set
            {
                _Duration = value;
                // Duration is a free string shown unchanged under the days label. Nothing here
                // parses or validates it.
                if (value != null)
                    SetProperty("Duration", ManageData.FindResource("durationindays"), $"{value}");
            }
        }

        private string _ListingType;
        public string ListingType
        {
            get { return _ListingType; }
            set
            {
                _ListingType = value;
                // Exact, case-sensitive match: "Auction" and "Chinese" show the auction text. Any
                // other non-null string shows the fixed-price text, for example "FixedPriceItem",
                // "auction" or "".
                if (value != null)
                    SetProperty("ListingType", ManageData.FindResource("listingtype"), (value == "Auction" || value == "Chinese" ? ManageData.FindResource("auction") : ManageData.FindResource("fixedpriceitem"))); //Chinese Auction or Auction or FixedPriceItem
            }
        }

        private bool? _BestOfferEnabled;
        public bool? BestOfferEnabled
        {
            get { return _BestOfferEnabled; }
            set
            {
                _BestOfferEnabled = value;
                // Like the other boolean switches, false is recorded as "disabled" rather than
                // skipped.
                if (value.HasValue)
                    SetProperty("BestOfferEnabled", ManageData.FindResource("enablebestoffers"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private Ebay.AmountType _MinimumBestOfferPrice;
        public Ebay.AmountType MinimumBestOfferPrice
        {
            get { return _MinimumBestOfferPrice; }
            set
            {
                _MinimumBestOfferPrice = value;
                // ConvertAmountTypeToDescription formats the amount as value, a space, then the
                // currency id.
                if (value != null)
                    SetProperty("MinimumBestOfferPrice", ManageData.FindResource("bestofferminimumprice"), $"{ConvertAmountTypeToDescription(value)}");
            }
        }

        private Ebay.AmountType _AutoAcceptBestOfferPrice;
        public Ebay.AmountType AutoAcceptBestOfferPrice
        {
            get { return _AutoAcceptBestOfferPrice; }
            set
            {
                _AutoAcceptBestOfferPrice = value;
                // Same amount formatting as the minimum price, under its own key so both
                // thresholds can show at once.
                if (value != null)
                    SetProperty("AutoAcceptBestOfferPrice", ManageData.FindResource("bestofferautoacceptprice"), $"{ConvertAmountTypeToDescription(value)}");
            }
        }

        private bool? _EbayPlusEnabled;
        public bool? EbayPlusEnabled
        {
            get { return _EbayPlusEnabled; }
            set
            {
                _EbayPlusEnabled = value;
                // Literal label "ebay Plus", not localized, with the enabled or disabled text as
                // display.
                if (value.HasValue)
                    SetProperty("EbayPlusEnabled", "ebay Plus", $"{ConvertBooleanToDescription(value)}");
            }
        }


        private bool? _PrivateListingEnabled;
        public bool? PrivateListingEnabled
        {
            get { return _PrivateListingEnabled; }
            set
            {
                _PrivateListingEnabled = value;
                // Records an explicit enabled or disabled entry whenever the flag holds a value.
                if (value.HasValue)
                    SetProperty("PrivateListingEnabled", ManageData.FindResource("privatelisting"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private bool? _CashOnPickup;
        public bool? CashOnPickup //Revise only
        {
            get { return _CashOnPickup; }
            set
            {
                _CashOnPickup = value;
                // The label resource key contains a dot, unlike the flat keys used elsewhere in
                // this class.
                if (value.HasValue)
                    SetProperty("CashOnPickup", ManageData.FindResource("PaymentMethods.COP"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private bool? _VATEnabled;
        public bool? VATEnabled
        {
            get { return _VATEnabled; }
            set
            {
                _VATEnabled = value;
                // Separate from VAT: switching VAT on or off and setting the rate are two entries
                // with their own keys and reset cases.
                if (value.HasValue)
                    SetProperty("VATEnabled", ManageData.FindResource("vatenabled"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private float? _VAT;
        public float? VAT
        {
            get { return _VAT; }
            set
            {
                _VAT = value;
                // The float is shown through its default ToString in the current culture, so a
                // rate of 7.5 may show as "7.5" or "7,5".
                if (value.HasValue)
                    SetProperty("VAT", ManageData.FindResource("vatdescription"), $"{value}");
            }
        }

        private Helper.ReplaceValueOptionsType _ItemPrice;
        public Helper.ReplaceValueOptionsType ItemPrice
        {
            get { return _ItemPrice; }
            set
            {
                _ItemPrice = value;
                // Price changes use ReplaceValueOptionsType, and its ReplaceValueDisplayText is
                // the review text.
                if (value != null)
                    SetProperty("ItemPrice", ManageData.FindResource("sellingprice"), $"{value.ReplaceValueDisplayText}");
            }
        }

        private Helper.ReplaceValueOptionsType _ReservePrice;
        public Helper.ReplaceValueOptionsType ReservePrice
        {
            get { return _ReservePrice; }
            set
            {
                _ReservePrice = value;
                // Same pattern as ItemPrice, keyed as ReservePrice.
                if (value != null)
                    SetProperty("ReservePrice", ManageData.FindResource("reserveprice"), $"{value.ReplaceValueDisplayText}");
            }
        }

        private Helper.ReplaceValueOptionsType _BuyItNowPrice;
        public Helper.ReplaceValueOptionsType BuyItNowPrice
        {
            get { return _BuyItNowPrice; }
            set
            {
                _BuyItNowPrice = value;
                // Same pattern, keyed as BuyItNowPrice.
                if (value != null)
                    SetProperty("BuyItNowPrice", ManageData.FindResource("buyitnowprice"), $"{value.ReplaceValueDisplayText}");
            }
        }

        private Helper.ReplaceValueOptionsType _Quantity;
        public Helper.ReplaceValueOptionsType Quantity
        {
            get { return _Quantity; }
            set
            {
                _Quantity = value;
                // Quantity uses the same replace-options object as the prices, so its review text
                // also comes from ReplaceValueDisplayText.
                if (value != null)
                    SetProperty("Quantity", ManageData.FindResource("quantity"), $"{value.ReplaceValueDisplayText}");
            }
        }

        private Helper.ReplaceValueOptionsType _OriginalRetailPrice;
        public Helper.ReplaceValueOptionsType OriginalRetailPrice
        {
            get { return _OriginalRetailPrice; }
            set
            {
                _OriginalRetailPrice = value;
                // Same pattern, keyed as OriginalRetailPrice.
                if (value != null)
                    SetProperty("OriginalRetailPrice", ManageData.FindResource("originalretailprice"), $"{value.ReplaceValueDisplayText}");
            }
        }

        private int? _LotSize;
        public int? LotSize
        {
            get { return _LotSize; }
            set
            {
                _LotSize = value;
                // The lot size is shown as the bare number.
                if (value.HasValue)
                    SetProperty("LotSize", ManageData.FindResource("itemsinlot"), $"{value}");
            }
        }

        private List<Helper.ReplaceValueOptionsType> _VariationChanges;
        public List<Helper.ReplaceValueOptionsType> VariationChanges //Variation SKU wird KEIN Bulk revise angeboten.
        {
            get { return _VariationChanges; }
            set
            {
                _VariationChanges = value;
                // Like XPathReplace, the review shows only the operations label and the number of
                // variation changes in brackets.
                if (value != null)
                    SetProperty("VariationChanges", ManageData.FindResource("variations"), $"{ManageData.FindResource("operations")} ({value.Count()})");
            }
        }

        /// <summary>
        /// Public field: Json.NET writes public fields by default, so it is serialized next to the
        /// PaymentPolicy property. Assigning the field directly bypasses the setter, and no review
        /// entry is recorded.
        /// </summary>
        [NotMapped]
        public Ebay.Account.PaymentPolicyType _PaymentPolicy;
        public Ebay.Account.PaymentPolicyType PaymentPolicy
        {
            get { return _PaymentPolicy; }
            set
            {
                _PaymentPolicy = value;
                // The review shows the policy's Name.
                if (value != null)
                    SetProperty("PaymentPolicy", ManageData.FindResource("paymentprofile"), $"{value.Name}");
            }
        }

        private bool? _AutoPayEnabled;
        public bool? AutoPayEnabled
        {
            get { return _AutoPayEnabled; }
            set
            {
                _AutoPayEnabled = value;
                // HasValue-guarded boolean, displayed as enabled or disabled.
                if (value.HasValue)
                    SetProperty("AutoPayEnabled", ManageData.FindResource("autopay"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        /// <summary>
        /// Public backing field like _PaymentPolicy. Writing it directly records nothing, and only
        /// the ShippingProfile setter calls SetProperty.
        /// </summary>
        [NotMapped]
        public Ebay.Account.FulfillmentPolicyType _ShippingProfile;
        public Ebay.Account.FulfillmentPolicyType ShippingProfile
        {
            get { return _ShippingProfile; }
            set
            {
                _ShippingProfile = value;
                // Shows the fulfillment policy's Name as the display value.
                if (value != null)
                    SetProperty("ShippingProfile", ManageData.FindResource("shippingprofile"), $"{value.Name}");
            }
        }
        
        private bool? _GSPEnabled;
        public bool? GSPEnabled
        {
            get { return _GSPEnabled; }
            set
            {
                _GSPEnabled = value;
                // Records enabled or disabled whenever a value is present.
                if (value.HasValue)
                    SetProperty("GSPEnabled", ManageData.FindResource("gsp"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private ShippingTypeSelectionCodeType? _ShippingTypeStatus;
        public ShippingTypeSelectionCodeType? ShippingTypeStatus //! bulk revise kann zwischen shipping types nicht wechseln; siehe ShippingTypeItem
        {
            get { return _ShippingTypeStatus; }
            set
            {
                _ShippingTypeStatus = value;
                // ConvertShippingTypeToDescription returns text for None, Flat, Calculated and
                // PickupOnly. Any other code records an entry with an empty display.
                if (value.HasValue)
                    SetProperty("ShippingTypeStatus", ManageData.FindResource("shippingtype"), $"{ConvertShippingTypeToDescription(value)}");
            }
        }

        private List<Helper.ShippingServiceDisplayType> _ShippingServiceOptions;
        public List<Helper.ShippingServiceDisplayType> ShippingServiceOptions //Revise only
        {
            get { return _ShippingServiceOptions; }
            set
            {
                _ShippingServiceOptions = value;
                // The domestic service list is stored whole, and the review shows only the
                // placeholder.
                if (value != null)
                    SetProperty("ShippingServiceOptions", ManageData.FindResource("domesticshippingtypes"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private Ebay.AmountType _PackagingHandlingCosts;
        public Ebay.AmountType PackagingHandlingCosts //Revise only
        {
            get { return _PackagingHandlingCosts; }
            set
            {
                _PackagingHandlingCosts = value;
                // The label is built from two resources, handling cost plus "domestic" in
                // brackets, so the domestic and international rows can be told apart.
                if (value != null)
                    SetProperty("PackagingHandlingCosts", ManageData.FindResource("handlingcost") + " (" + ManageData.FindResource("domestic") + ")", $"{ConvertAmountTypeToDescription(value)}");
            }
        }

        private ShippingTypeSelectionCodeType? _IntlShippingTypeStatus;
        public ShippingTypeSelectionCodeType? IntlShippingTypeStatus //! bulk revise kann zwischen shipping types nicht wechseln; siehe ShippingTypeItem
        {
            get { return _IntlShippingTypeStatus; }
            set
            {
                _IntlShippingTypeStatus = value;
                // Uses the same converter as the domestic status, so None shows the "no
                // international shipping" text.
                if (value.HasValue)
                    SetProperty("IntlShippingTypeStatus", ManageData.FindResource("internationalshipping"), $"{ConvertShippingTypeToDescription(value)}"); // Status der Ebay inetrnationalen Versandtypen Kategorie holen -> notwendiger key
            }
        }

        private List<Helper.ShippingServiceDisplayType> _IntlShippingServiceOptions;
        public List<Helper.ShippingServiceDisplayType> IntlShippingServiceOptions //Revise only
        {
            get { return _IntlShippingServiceOptions; }
            set
            {
                _IntlShippingServiceOptions = value;
                // Placeholder display, keyed separately from the domestic service options.
                if (value != null)
                    SetProperty("IntlShippingServiceOptions", ManageData.FindResource("internationalshippingtypes"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private Ebay.AmountType _IntlPackagingHandlingCosts;
        public Ebay.AmountType IntlPackagingHandlingCosts //Revise only
        {
            get { return _IntlPackagingHandlingCosts; }
            set
            {
                _IntlPackagingHandlingCosts = value;
                // Label combines handling cost with "international" in brackets. The amount is
                // formatted as value and currency.
                if (value != null)
                    SetProperty("IntlPackagingHandlingCosts", ManageData.FindResource("handlingcost") + " (" + ManageData.FindResource("international") + ")", $"{ConvertAmountTypeToDescription(value)}");
            }
        }

        private bool? _PromotionalShippingDiscountEnabled;
        public bool? PromotionalShippingDiscountEnabled //Revise only.
        {
            get { return _PromotionalShippingDiscountEnabled; }
            set
            {
                _PromotionalShippingDiscountEnabled = value;
                // Domestic promotional discount switch. False records "disabled".
                if (value.HasValue)
                    SetProperty("PromotionalShippingDiscountEnabled", ManageData.FindResource("domesticpromotionalshippingdiscount"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private bool? _InternationalPromotionalShippingDiscountEnabled;
        public bool? InternationalPromotionalShippingDiscountEnabled //Revise only.
        {
            get { return _InternationalPromotionalShippingDiscountEnabled; }
            set
            {
                _InternationalPromotionalShippingDiscountEnabled = value;
                // International counterpart, with its own key and label.
                if (value.HasValue)
                    SetProperty("InternationalPromotionalShippingDiscountEnabled", ManageData.FindResource("internationalpromotionalshippingdiscount"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private bool? _DomesticFlatCalcDiscountProfileEnabled;
        public bool? DomesticFlatCalcDiscountProfileEnabled //Revise only.
        {
            get { return _DomesticFlatCalcDiscountProfileEnabled; }
            set
            {
                _DomesticFlatCalcDiscountProfileEnabled = value;
                // Domestic flat/calculated discount switch, recorded separately from the profile
                // id it relates to.
                if (value.HasValue)
                    SetProperty("DomesticFlatCalcDiscountProfileEnabled", ManageData.FindResource("domesticflatcalcshipping"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private string _ShippingDiscountProfileID;
        public string ShippingDiscountProfileID //Revise only.
        {
            get { return _ShippingDiscountProfileID; }
            set
            {
                _ShippingDiscountProfileID = value;
                // The profile id is shown as the raw string, not a profile name.
                if (value != null)
                    SetProperty("ShippingDiscountProfileID", ManageData.FindResource("domesticflatcalcshippingprofile"), $"{value}");
            }
        }

        private bool? _IntlFlatCalcDiscountProfileEnabled;
        public bool? IntlFlatCalcDiscountProfileEnabled //Revise only.
        {
            get { return _IntlFlatCalcDiscountProfileEnabled; }
            set
            {
                _IntlFlatCalcDiscountProfileEnabled = value;
                // International flat/calculated discount switch.
                if (value.HasValue)
                    SetProperty("IntlFlatCalcDiscountProfileEnabled", ManageData.FindResource("internationalflatcalcshipping"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private string _InternationalShippingDiscountProfileID;
        public string InternationalShippingDiscountProfileID //Revise only.
        {
            get { return _InternationalShippingDiscountProfileID; }
            set
            {
                _InternationalShippingDiscountProfileID = value;
                // The international discount profile id is shown verbatim.
                if (value != null)
                    SetProperty("InternationalShippingDiscountProfileID", ManageData.FindResource("internationalflatcalcshippingprofile"), $"{value}");
            }
        }


        private List<string> _ShipToLocations;
        public List<string> ShipToLocations //Nicht abwählbar. da immer befüllt. Besonderheit. Ebay.From.ShippingLocationAdditionalCountriesControl // USA: Can only be changed by Position (ShipTo Location: entweder immer ausgewählt oder nicht); Multiselect
        {
            get { return _ShipToLocations; }
            set
            {
                _ShipToLocations = value;
                // Joins the location codes with ", ". For example, ["DE", "AT"] shows "DE, AT". An
                // empty list still records an entry with empty display text.
                if (value != null)
                    SetProperty("ShipToLocations", ManageData.FindResource("additionalshiptolocationsbuyerscontactforcosts"), string.Join(", ", value));
            }
        }

        private bool? _DomesticRateTableEnabled;
        public bool? DomesticRateTableEnabled //Revise only
        {
            get { return _DomesticRateTableEnabled; }
            set
            {
                _DomesticRateTableEnabled = value;
                // Shares the useratetable label with IntlRateTableEnabled. Separate keys keep two
                // rows with the same caption.
                if (value.HasValue)
                    SetProperty("DomesticRateTableEnabled", ManageData.FindResource("useratetable"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        [NotMapped]
        private Ebay.Account.RateTableType _DomesticRateTable;
        public Ebay.Account.RateTableType DomesticRateTable //Revise only
        {
            get { return _DomesticRateTable; }
            set
            {
                _DomesticRateTable = value;
                // The rate table's Name is shown, under the same label the international table
                // uses.
                if (value != null)
                    SetProperty("DomesticRateTable", ManageData.FindResource("shippingratetable"), $"{value.Name}");
            }
        }

        private bool? _IntlRateTableEnabled;
        public bool? IntlRateTableEnabled //Revise only
        {
            get { return _IntlRateTableEnabled; }
            set
            {
                _IntlRateTableEnabled = value;
                // International rate-table switch, keyed apart from the domestic one.
                if (value.HasValue)
                    SetProperty("IntlRateTableEnabled", ManageData.FindResource("useratetable"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        [NotMapped]
        private Ebay.Account.RateTableType _IntlRateTable;
        public Ebay.Account.RateTableType IntlRateTable //Revise only
        {
            get { return _IntlRateTable; }
            set
            {
                _IntlRateTable = value;
                // The international rate table's Name is the display value.
                if (value != null)
                    SetProperty("IntlRateTable", ManageData.FindResource("shippingratetable"), $"{value.Name}");
            }
        }

        private bool? _ExcludeShippingLocationEnabled;
        public bool? ExcludeShippingLocationEnabled
        {
            get { return _ExcludeShippingLocationEnabled; }
            set
            {
                _ExcludeShippingLocationEnabled = value;
                // The exclusion switch is recorded apart from the list of excluded locations.
                if (value.HasValue)
                    SetProperty("ExcludeShippingLocationEnabled", ManageData.FindResource("excludelocations"), $"{ConvertBooleanToDescription(value)}");
            }
        }

        private List<string> _SelectedExlucedeShippingLocation;
        public List<string> SelectedExlucedeShippingLocation
        {
            get { return _SelectedExlucedeShippingLocation; }
            set
            {
                _SelectedExlucedeShippingLocation = value;
                // Joined with ", " like ShipToLocations. An empty list records an empty display.
                if (value != null)
                    SetProperty("SelectedExlucedeShippingLocation", ManageData.FindResource("excludedlocations"), string.Join(", ", value));
            }
        }

        private int? _DispatchTimeMax;
        public int? DispatchTimeMax
        {
            get { return _DispatchTimeMax; }
            set
            {
                _DispatchTimeMax = value;
                // The maximum dispatch time is shown as the bare number.
                if (value.HasValue)
                    SetProperty("DispatchTimeMax", ManageData.FindResource("dispatchtimemax"), $"{value}");
            }
        }

        private BulkReviseShippingPackageDetailsHelperType _ShippingPackageDetails;
        public BulkReviseShippingPackageDetailsHelperType ShippingPackageDetails
        {
            get { return _ShippingPackageDetails; }
            set
            {
                _ShippingPackageDetails = value;
                // The package details helper object is stored whole, and the review shows only the
                // placeholder.
                if (value != null)
                    SetProperty("ShippingPackageDetails", ManageData.FindResource("packageweightanddimensions"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        /// <summary>
        /// Public field again: Json.NET serializes it, and assigning it directly skips the review
        /// entry.
        /// </summary>
        [NotMapped]
        public Ebay.Account.ReturnPolicyType _ReturnProfile;
        public Ebay.Account.ReturnPolicyType ReturnProfile
        {
            get { return _ReturnProfile; }
            set
            {
                _ReturnProfile = value;
                // The review shows the return policy's Name.
                if (value != null)
                    SetProperty("ReturnProfile", ManageData.FindResource("returnprofile"), $"{value.Name}");
            }
        }

        private Ebay.ReturnPolicyType _ReturnDetails; 
        public Ebay.ReturnPolicyType ReturnDetails
        {
            get { return _ReturnDetails; }
            set
            {
                _ReturnDetails = value;
                // This is a different type from the account return policy above. It holds inline
                // return details, and the review shows only the placeholder.
                if (value != null)
                    SetProperty("ReturnDetails", ManageData.FindResource("returns"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }

        private Ebay.ItemCompatibilityListType _ItemCompatibility;
        public Ebay.ItemCompatibilityListType ItemCompatibility //Revise only. Besonderheit
        {
            get { return _ItemCompatibility; }
            set
            {
                _ItemCompatibility = value;
                // The compatibility list is stored whole, and the review shows the placeholder in
                // place of its rows.
                if (value != null)
                    SetProperty("ItemCompatibility", ManageData.FindResource("partscompatibilitylist"), $"{ManageData.FindResource("valuecannotbedisplayed")}");
            }
        }
        #endregion

        #region "private methods"

        /// <summary>
        /// Only true gives "enabled". Both false and null give "disabled", though the callers above
        /// pass it only values that have been checked with HasValue, or the result of a comparison.
        /// </summary>
        private string ConvertBooleanToDescription(bool? value)
        {
            return value == true ? ManageData.FindResource("enabled") : ManageData.FindResource("disabled");
        }

        private string ConvertAmountTypeToDescription(Ebay.AmountType amount)
        {
            // Interpolates Value and CurrencyID with one space between them. For example, a value
            // of 5 with currency EUR becomes "5 EUR", and the number's format follows the current
            // culture.
            return $"{amount.Value} {amount.CurrencyID}";
        }

        private string ConvertShippingTypeToDescription(ShippingTypeSelectionCodeType? selection)
        {
            // Constant patterns on a nullable value: null matches none of them and falls through
            // to the empty string at the end.
            if (selection is ShippingTypeSelectionCodeType.None)
                return $"{ManageData.FindResource("nointernationalshipping")}";

            if (selection is ShippingTypeSelectionCodeType.Flat)
                return $"{ManageData.FindResource("flatshipping")}";

            if (selection is ShippingTypeSelectionCodeType.Calculated)
                return $"{ManageData.FindResource("calcshipping")}";

            if (selection is ShippingTypeSelectionCodeType.PickupOnly)
                return $"{ManageData.FindResource("pickuponly")}";

            // Reached for null or for any code other than the four handled above. Callers then
            // record an entry whose display text is empty.
            return "";
        }

        #endregion

        #region "public methods"
        /// <summary>
        /// Records one review entry per property. Setting a property again keeps its entry in place
        /// and shows the new value.
        /// </summary>
        public void SetProperty(string property, string displayName, string displayValue = null)
        {
            // Looks up the first entry with this key. This lookup is what keeps one row per
            // property.
            BulkRevisePropertyType entry = BulkReviseProperties.FirstOrDefault(p => p.Property == property);
            if (entry != null)
            {
                // On a repeat set, only the display value changes. The label and the entry's
                // position stay as first recorded.
                entry.DisplayValue = displayValue;
                return;
            }

            // A new key is appended, so the review order follows the order in which properties
            // were first given a value.
            BulkReviseProperties.Add(new BulkRevisePropertyType(property, displayName, displayValue));
        }

        /// <summary>
        /// Hole das IsEnabled Flag für die fälligen Settings. Wenn diese definiert sind, dann auf NULL = deaktiviert setzen.
        /// </summary>
        /// <param name="bulkReviseProperties"></param>
        public void ResetDisabledProperties(List<BulkRevisePropertyType> bulkReviseProperties)
        {
            // Where is lazy, so the passed list is read entry by entry during the loop below. The
            // null assignments in the switch never reach SetProperty, so even when this is the
            // same list as BulkReviseProperties it is not changed while it is being enumerated.
            IEnumerable<BulkRevisePropertyType> obj = bulkReviseProperties.Where(c => c.IsEnabled == false);

            if (obj == null)
                return;

            foreach (BulkRevisePropertyType ch in obj)
            {
                // The cases compare against nameof, while the setters record keys as string
                // literals. A renamed property changes its nameof but not the literal, so the two
                // must be kept in step. Keys with no matching case are ignored, since there is no
                // default branch.
                switch(ch.Property) {
                    case nameof(Site):
                        // Each reset goes through the property setter. That clears the backing
                        // field, but the review entry stays in BulkReviseProperties, because a
                        // null value never calls SetProperty.
                        Site = null;
                        break;
                    case nameof(Title):
                        Title = null;
                        break;

                    case nameof(SubTitle):
                        SubTitle = null;
                        break;

                    case nameof(ScheduleTime):
                        ScheduleTime = null;
                        break;

                    case nameof(ScheduleTimeEnabled):
                        ScheduleTimeEnabled = null;
                        break;

                    case nameof(ScheduledInterval):
                        ScheduledInterval = null;
                        break;

                    case nameof(PrimaryCategory):
                        PrimaryCategory = null;
                        break;

                    case nameof(SecondCategory):
                        SecondCategory = null;
                        break;

                    case nameof(FirstShopCategoryId):
                        FirstShopCategoryId = null;
                        break;

                    case nameof(SecondShopCategoryId):
                        SecondShopCategoryId = null;
                        break;

                    case nameof(ItemCondition):
                        ItemCondition = null;
                        break;

                    case nameof(ConditionDescription):
                        ConditionDescription = null;
                        break;

                    case nameof(ConditionDescriptors):
                        ConditionDescriptors = null;
                        break;

                    case nameof(Country):
                        Country = null;
                        break;

                    case nameof(Location):
                        Location = null;
                        break;
                    case nameof(PostalCode):
                        PostalCode = null;
                        break;

                    case nameof(SKU):
                        SKU = null;
                        break;

                    case nameof(EPID):
                        EPID = null;
                        break;

                    case nameof(PrivateNotes):
                        PrivateNotes = null;
                        break;

                    case nameof(ProductIdentificationType):
                        ProductIdentificationType = null;
                        break;

                    case nameof(ProductIdentificationValue):
                        ProductIdentificationValue = null;
                        break;

                    case nameof(EnergyEfficiencyDocuments):
                        EnergyEfficiencyDocuments = null;
                        break;

                    case nameof(Hazmat):
                        Hazmat = null;
                        break;

                    // Resetting a delete flag gives null, not false, so the flag reads as unset
                    // afterwards.
                    case nameof(DeleteHazmat):
                        DeleteHazmat = null;
                        break;

                    case nameof(ProductSafety):
                        ProductSafety = null;
                        break;

                    case nameof(DeleteProductSafety):
                        DeleteProductSafety = null;
                        break;

                    case nameof(Manufacturer):
                        Manufacturer = null;
                        break;

                    case nameof(DeleteManufacturer):
                        DeleteManufacturer = null;
                        break;

                    case nameof(ResponsiblePersons):
                        ResponsiblePersons = null;
                        break;

                    case nameof(DeleteResponsiblePersons):
                        DeleteResponsiblePersons = null;
                        break;

                    case nameof(ProductDocuments):
                        ProductDocuments = null;
                        break;

                    case nameof(DeleteProductDocuments):
                        DeleteProductDocuments = null;
                        break;

                    case nameof(ItemSpecificsReviseMethod):
                        ItemSpecificsReviseMethod = null;
                        break;

                    case nameof(GalleryPlusEnabled):
                        GalleryPlusEnabled = null;
                        break;

                    case nameof(ImagesReviseMethod):
                        ImagesReviseMethod = null;
                        break;

                    case nameof(VideoDetails):
                        VideoDetails = null;
                        break;

                    case nameof(DeleteVideo):
                        DeleteVideo = null;
                        break;

                    case nameof(SearchReplaceDescription):
                        SearchReplaceDescription = null;
                        break;


                    case nameof(ReplacedTemplate):
                        ReplacedTemplate = null;
                        break;

                    case nameof(XPathReplace):
                        XPathReplace = null;
                        break;


                    case nameof(UpdateTextblocks):
                        UpdateTextblocks = null;
                        break;

                    case nameof(Duration):
                        Duration = null;
                        break;

                    case nameof(BestOfferEnabled):
                        BestOfferEnabled = null;
                        break;


                    case nameof(MinimumBestOfferPrice):
                        MinimumBestOfferPrice = null;
                        break;

                    case nameof(AutoAcceptBestOfferPrice):
                        AutoAcceptBestOfferPrice = null;
                        break;

                    case nameof(EbayPlusEnabled):
                        EbayPlusEnabled = null;
                        break;

                    case nameof(PrivateListingEnabled):
                        PrivateListingEnabled = null;
                        break;

                    case nameof(CashOnPickup):
                        CashOnPickup = null;
                        break;

                    case nameof(VAT):
                        VAT = null;
                        break;

                    case nameof(VATEnabled):
                        VATEnabled = null;
                        break;


                    // ListingType is cleared like the other strings. Its next non-null value shows
                    // auction or fixed price again in the existing entry.
                    case nameof(ListingType):
                        ListingType = null;
                        break;

                    case nameof(ItemPrice):
                        ItemPrice = null;
                        break;

                    case nameof(ReservePrice):
                        ReservePrice = null;
                        break;

                    case nameof(BuyItNowPrice):
                        BuyItNowPrice = null;
                        break;


                    case nameof(Quantity):
                        Quantity = null;
                        break;

                    case nameof(OriginalRetailPrice):
                        OriginalRetailPrice = null;
                        break;

                    case nameof(LotSize):
                        LotSize = null;
                        break;

                    case nameof(VariationChanges):
                        VariationChanges = null;
                        break;

                    case nameof(PaymentPolicy):
                        PaymentPolicy = null;
                        break;

                    case nameof(AutoPayEnabled):
                        AutoPayEnabled = null;
                        break;


                    case nameof(ShippingProfile):
                        ShippingProfile = null;
                        break;

                    case nameof(GSPEnabled):
                        GSPEnabled = null;
                        break;

                    case nameof(ShippingTypeStatus):
                        ShippingTypeStatus = null;
                        break;

                    case nameof(ShippingServiceOptions):
                        ShippingServiceOptions = null;
                        break;

                    case nameof(PackagingHandlingCosts):
                        PackagingHandlingCosts = null;
                        break;

                    case nameof(IntlShippingTypeStatus):
                        IntlShippingTypeStatus = null;
                        break;

                    case nameof(IntlShippingServiceOptions):
                        IntlShippingServiceOptions = null;
                        break;

                    case nameof(IntlPackagingHandlingCosts):
                        IntlPackagingHandlingCosts = null;
                        break;

                    case nameof(PromotionalShippingDiscountEnabled):
                        PromotionalShippingDiscountEnabled = null;
                        break;

                    case nameof(InternationalPromotionalShippingDiscountEnabled):
                        InternationalPromotionalShippingDiscountEnabled = null;
                        break;

                    case nameof(DomesticFlatCalcDiscountProfileEnabled):
                        DomesticFlatCalcDiscountProfileEnabled = null;
                        break;

                    case nameof(ShippingDiscountProfileID):
                        ShippingDiscountProfileID = null;
                        break;

                    case nameof(IntlFlatCalcDiscountProfileEnabled):
                        IntlFlatCalcDiscountProfileEnabled = null;
                        break;

                    case nameof(InternationalShippingDiscountProfileID):
                        InternationalShippingDiscountProfileID = null;
                        break;

                    case nameof(DomesticRateTableEnabled):
                        DomesticRateTableEnabled = null;
                        break;

                    case nameof(DomesticRateTable):
                        DomesticRateTable = null;
                        break;

                    case nameof(IntlRateTableEnabled):
                        IntlRateTableEnabled = null;
                        break;

                    case nameof(IntlRateTable):
                        IntlRateTable = null;
                        break;

                    // Clearing the location list leaves the last joined text in its review entry
                    // until a new list is assigned.
                    case nameof(ShipToLocations):
                        ShipToLocations = null;
                        break;

                    case nameof(ExcludeShippingLocationEnabled):
                        ExcludeShippingLocationEnabled = null;
                        break;

                    case nameof(SelectedExlucedeShippingLocation):
                        SelectedExlucedeShippingLocation = null;
                        break;

                    case nameof(DispatchTimeMax):
                        DispatchTimeMax = null;
                        break;

                    case nameof(ShippingPackageDetails):
                        ShippingPackageDetails = null;
                        break;

                    case nameof(ReturnProfile):
                        ReturnProfile = null;
                        break;

                    case nameof(ReturnDetails):
                        ReturnDetails = null;
                        break;

                    // Last case. After the loop, every disabled entry whose key has a case has had
                    // its property reset to null.
                    case nameof(ItemCompatibility):
                        ItemCompatibility = null;
                        break;
               }
            }
        }
        #endregion
    }
}

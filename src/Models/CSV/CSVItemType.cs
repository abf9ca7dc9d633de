/*
 * Holds one listing parsed from a CSV row and lets a bound view follow its processing. Most
 * columns are nullable properties. ItemStatus, Action and ProcessStatus are plain enums, so they
 * always have a value. Processing code reports progress through SetProcessStatus, which stores the
 * message and status and then raises one change notification that refreshes every bound property.
 * Copy makes a separate instance through a JSON round trip. A copy can then be changed or sent on
 * without touching the row a grid may still show.
 */
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace rensatro.Models.CSV;

/// <summary>
/// One listing as read from a CSV row. Every field stays null when its column is unmapped or
/// empty, so the import can tell a missing value from a default one.
/// </summary>
public class CSVItemType : INotifyPropertyChanged
{
    /// <summary>
    /// ItemStatus and Action are not nullable, so a row that never sets them carries the enum's 0
    /// value rather than null.
    /// </summary>
    public ItemStatusCodeType ItemStatus { get; set; }
    public ItemActionCodeType Action { get; set; }
    public string? ItemID { get; set; }
    public string? PrivateNotes { get; set; }
    public int? TemplateID { get; set; }
    public DateTime? Created { get; set; }
    public DateTime? LastUpdate { get; set; }
    public SiteCodeType? Site { get; set; }
    public int? SiteID { get; set; }
    public CurrencyCodeType? Currency { get; set; }
    public ListingTypeCodeType? ListingType { get; set; }
    public CountryCodeType? Country { get; set; }
    public string? Title { get; set; }
    public string? SubTitle { get; set; }
    public int? ConditionID { get; set; }
    public string? ConditionDescription { get; set; }
    public string? SKU { get; set; }
    public string? PrimaryCategoryID { get; set; }
    public string? SecondaryCategoryID { get; set; }
    /// <summary>
    /// Store category IDs are numbers, while the primary and secondary category IDs above are kept
    /// as text.
    /// </summary>
    public long? StoreCategoryID { get; set; }
    public long? StoreCategory2ID { get; set; }
    public int? Quantity { get; set; }
    public int? LotSize { get; set; }
    public double? StartPrice { get; set; }
    public double? BuyItNowPrice { get; set; }
    public double? ReservePrice { get; set; }
    public double? OriginalRetailPrice { get; set; }
    public double? BestOfferAutoAcceptPrice { get; set; }
    public double? MinimumBestOfferPrice { get; set; }
    public string? ListingDuration { get; set; }
    public string? Description { get; set; }
    public string? PostalCode { get; set; }
    public float? VATPercent { get; set; }
    public string? Location { get; set; }
    public string? PayPalEmailAddress { get; set; }
    public int? DispatchTimeMax { get; set; }
    public bool? EbayPlus { get; set; }
    public bool? BestOfferEnabled { get; set; }
    public List<ItemCompatibilityType>? KTypes { get; set; }
    public bool? AutoPay { get; set; }
    public bool? PrivateListing { get; set; }
    public DateTime? ScheduleTime { get; set; }
    public List<string>? PictureURL { get; set; }
    public string? EAN { get; set; }
    public string? UPC { get; set; }
    public string? ISBN { get; set; }
    public List<BuyerPaymentMethodCodeType>? PaymentMethods { get; set; }
    public string? PaymentInstructions { get; set; }
    public List<string>? ShipToLocations { get; set; }
    public ShippingTypeCodeType? ShippingType { get; set; }
    public string? DomesticRateTable { get; set; }
    public string? InternationalRateTable { get; set; }
    public string? ShippingDiscountProfileID { get; set; }
    public string? InternationalShippingDiscountProfileID { get; set; }
    public bool? PromotionalShippingDiscount { get; set; }
    public bool? InternationalPromotionalShippingDiscount { get; set; }
    public List<string>? ExcludeShipToLocation { get; set; }
    public bool? GlobalShipping { get; set; }
    /// <summary>
    /// The domestic shipping services come as four numbered slots, each with an option, a cost and
    /// an additional cost. The international slots below add a list of locations.
    /// </summary>
    public string? ShippingServiceOption1 { get; set; }
    public double? ShippingServiceCost1 { get; set; }
    public double? ShippingServiceAdditionalCost1 { get; set; }
    public string? ShippingServiceOption2 { get; set; }
    public double? ShippingServiceCost2 { get; set; }
    public double? ShippingServiceAdditionalCost2 { get; set; }
    public string? ShippingServiceOption3 { get; set; }
    public double? ShippingServiceCost3 { get; set; }
    public double? ShippingServiceAdditionalCost3 { get; set; }
    public string? ShippingServiceOption4 { get; set; }
    public double? ShippingServiceCost4 { get; set; }
    public double? ShippingServiceAdditionalCost4 { get; set; }
    public string? IntlShippingServiceOption1 { get; set; }
    public double? IntlShippingServiceCost1 { get; set; }
    public double? IntlShippingServiceAdditionalCost1 { get; set; }
    public List<string>? IntlShippingServiceLocations1 { get; set; }
    public string? IntlShippingServiceOption2 { get; set; }
    public double? IntlShippingServiceCost2 { get; set; }
    public double? IntlShippingServiceAdditionalCost2 { get; set; }
    public List<string>? IntlShippingServiceLocations2 { get; set; }
    public string? IntlShippingServiceOption3 { get; set; }
    public double? IntlShippingServiceCost3 { get; set; }
    public double? IntlShippingServiceAdditionalCost3 { get; set; }
    public List<string>? IntlShippingServiceLocations3 { get; set; }
    public string? IntlShippingServiceOption4 { get; set; }
    public double? IntlShippingServiceCost4 { get; set; }
    public double? IntlShippingServiceAdditionalCost4 { get; set; }
    public List<string>? IntlShippingServiceLocations4 { get; set; }
    public string? ReturnsAcceptedOption { get; set; }
    public string? ReturnsWithinOption { get; set; }
    public string? RefundOption { get; set; }
    public string? ShippingCostPaidByOption { get; set; }
    public string? ReturnDescription { get; set; }
    public string? IntlReturnsAcceptedOption { get; set; }
    public string? IntlReturnsWithinOption { get; set; }
    public string? IntlRefundOption { get; set; }
    public string? IntlShippingCostPaidByOption { get; set; }
    /// <summary>
    /// Shipping, payment and return profiles each come as an ID and name pair; either half may be
    /// set alone.
    /// </summary>
    public long? ShippingProfileID { get; set; }
    public string? ShippingProfileName { get; set; }
    public long? PaymentProfileID { get; set; }
    public string? PaymentProfileName { get; set; }
    public long? ReturnProfileID { get; set; }
    public string? ReturnProfileName { get; set; }
    public double? WeightMajorValue { get; set; }
    public double? WeightMinorValue { get; set; }
    public double? PackageDepthValue { get; set; }
    public double? PackageLengthValue { get; set; }
    public double? PackageWidthValue { get; set; }
    public ShippingPackageCodeType? PackageType { get; set; }
    public bool? PackageIrregular { get; set; }
    public string? HazmatSignalWord { get; set; }
    public List<string>? Pictograms { get; set; }
    public List<string>? Statements { get; set; }
    public string? HazmatComponent { get; set; }
    public string? ManufacturerCompanyName { get; set; }
    public string? ManufacturerStreet { get; set; }
    public string? ManufacturerAddressAddition { get; set; }
    public CountryCodeType? ManufacturerCountry { get; set; }
    public string? ManufacturerPostalCode { get; set; }
    public string? ManufacturerCityName { get; set; }
    public string? ManufacturerStateOrProvince { get; set; }
    public string? ManufacturerEmail { get; set; }
    public string? ManufacturerPhone { get; set; }
    public string? EnergyEfficiencyLabelImageUrl { get; set; }
    public string? EnergyEfficiencyLabelProductInformationsheet { get; set; }
    public List<NameValueListType>? ItemSpecifics { get; set; }
    /// <summary>
    /// Message and ProcessStatus are auto-properties, so assigning them directly notifies no one.
    /// Set them through SetProcessStatus so that bound views update.
    /// </summary>
    public string? Message { get; set; }
    /// <summary>
    /// ProcessStatus is not nullable and starts at the enum's 0 value until SetProcessStatus is
    /// called.
    /// </summary>
    public ProcessStatusCodeType ProcessStatus { get; set; }

    /// <summary>
    /// Both values are stored before the event is raised, so a handler that reads Message or
    /// ProcessStatus sees the new pair, never half of it.
    /// </summary>
    public void SetProcessStatus(string m, ProcessStatusCodeType mc)
    {
        Message = m;
        ProcessStatus = mc;
        UpdatePropertyChanged();
    }

    /// <summary>
    /// A deep copy: lists and nested values are new instances, so changing the copy leaves this
    /// item as it is.
    /// </summary>
    public CSVItemType Copy()
    {
        // The JSON round trip builds every list and nested object anew. Only public properties are
        // written, so the copy starts with no PropertyChanged subscribers. The null-forgiving
        // operator rests on the fact that serialising a non-null object never yields the JSON
        // literal null.
        return JsonConvert.DeserializeObject<CSVItemType>(JsonConvert.SerializeObject(this))!;
    }

    public void UpdatePropertyChanged()
    {
        // An empty property name tells WPF bindings that all properties may have changed, so one
        // call refreshes every column of the row.
        RaisePropertyChanged("");
    }

    /// <summary>
    /// The attribute targets the event's hidden delegate field. Serialisers that honour
    /// NonSerialized therefore skip the subscribers instead of trying to store the views that
    /// listen.
    /// </summary>
    [field: NonSerializedAttribute()]
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void RaisePropertyChanged(String propertyName)
    {
        // The null-conditional call does nothing when no one listens. It also reads the delegate
        // only once, so a handler that unsubscribes during the call cannot cause a null reference.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

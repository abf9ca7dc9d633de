/*
 * Supplies the column definitions used to read and write listings and orders as CSV. Two master
 * lists come from the Field helper: one holds the listing fields and the other holds the order
 * fields. Each predefined profile is built in one of three ways. It filters a master list, it
 * picks entries from one by short name, or it is written out as its own list that repeats the same
 * keys under other headers. Nothing is cached or kept between calls, because every method builds
 * fresh CSVMappingType objects, so separate calls never share entries. In every list shown, the
 * only entry flagged as identifier is the listing's ItemID or the order's OrderID.
 */
using rensatro.Models.CSV;
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Services.CSV
{
    /// <summary>
    /// The column lists of the predefined CSV profiles and the fields a custom profile can map.
    /// Each InternValueID is a key that CSVEngine reads and writes; the header is the column
    /// name in the file. Every call returns new instances, so a caller may change them.
    /// </summary>
    public class ProfileMapping
    {
        #region Fields

        /// <summary>
        /// Every listing field the engine knows, headed by its path below the listing.
        /// </summary>
        public List<CSVMappingType> GetItemFields()
        {
            // Builds the full listing catalogue in a fixed order. The list is returned in that
            // order, and GetRensatroItemMapping keeps it. A header is the key with
            // "RensatroItemType." removed, and for nested fields with
            // "RensatroItemType.EbayItemType." removed, so
            // "RensatroItemType.EbayItemType.StartPrice.Value" is headed "StartPrice.Value". The
            // filter in GetRensatroItemMapping compares keys as strings, and the other profiles
            // repeat them verbatim, so spelling matters. The twelve picture slots are written
            // "PictureURL[0]" to "PictureURL[11]" with no dot before the bracket, while the four
            // domestic and four international shipping slots are written
            // "ShippingServiceOptions.[0]" with a dot.
            return new List<CSVMappingType>
            {
                Field("RensatroItemType.ItemStatus", "ItemStatus"),
                Field("RensatroItemType.Action", "Action"),
                Field("RensatroItemType.ItemID", "ItemID", true),
                Field("RensatroItemType.PrivateNotes", "PrivateNotes"),
                Field("RensatroItemType.TemplateID", "TemplateID"),
                Field("RensatroItemType.Created", "Created"),
                Field("RensatroItemType.LastUpdate", "LastUpdate"),
                Field("RensatroItemType.EbayItemType.Site", "Site"),
                Field("RensatroItemType.EbayItemType.SiteID", "SiteID"),
                Field("RensatroItemType.EbayItemType.Currency", "Currency"),
                Field("RensatroItemType.EbayItemType.ListingType", "ListingType"),
                Field("RensatroItemType.EbayItemType.Country", "Country"),
                Field("RensatroItemType.EbayItemType.Title", "Title"),
                Field("RensatroItemType.EbayItemType.SubTitle", "SubTitle"),
                Field("RensatroItemType.EbayItemType.ConditionID", "ConditionID"),
                Field("RensatroItemType.EbayItemType.ConditionDescription", "ConditionDescription"),
                Field("RensatroItemType.EbayItemType.SKU", "SKU"),
                Field("RensatroItemType.EbayItemType.PrimaryCategory.CategoryID", "PrimaryCategory.CategoryID"),
                Field("RensatroItemType.EbayItemType.SecondaryCategory.CategoryID", "SecondaryCategory.CategoryID"),
                Field("RensatroItemType.EbayItemType.Storefront.StoreCategoryID", "Storefront.StoreCategoryID"),
                Field("RensatroItemType.EbayItemType.Storefront.StoreCategory2ID", "Storefront.StoreCategory2ID"),
                Field("RensatroItemType.EbayItemType.Quantity", "Quantity"),
                Field("RensatroItemType.EbayItemType.LotSize", "LotSize"),
                Field("RensatroItemType.EbayItemType.StartPrice.Value", "StartPrice.Value"),
                Field("RensatroItemType.EbayItemType.BuyItNowPrice.Value", "BuyItNowPrice.Value"),
                Field("RensatroItemType.EbayItemType.ReservePrice.Value", "ReservePrice.Value"),
                Field("RensatroItemType.EbayItemType.DiscountPriceInfo.OriginalRetailPrice.Value", "DiscountPriceInfo.OriginalRetailPrice.Value"),
                Field("RensatroItemType.EbayItemType.ListingDetails.BestOfferAutoAcceptPrice.Value", "ListingDetails.BestOfferAutoAcceptPrice.Value"),
                Field("RensatroItemType.EbayItemType.ListingDetails.MinimumBestOfferPrice.Value", "ListingDetails.MinimumBestOfferPrice.Value"),
                Field("RensatroItemType.EbayItemType.ListingDuration", "ListingDuration"),
                Field("RensatroItemType.EbayItemType.Description", "Description"),
                Field("RensatroItemType.EbayItemType.PostalCode", "PostalCode"),
                Field("RensatroItemType.EbayItemType.VATDetails.VATPercent", "VATDetails.VATPercent"),
                Field("RensatroItemType.EbayItemType.Location", "Location"),
                Field("RensatroItemType.EbayItemType.PayPalEmailAddress", "PayPalEmailAddress"),
                Field("RensatroItemType.EbayItemType.DispatchTimeMax", "DispatchTimeMax"),
                Field("RensatroItemType.EbayItemType.eBayPlus", "eBayPlus"),
                Field("RensatroItemType.EbayItemType.BestOfferDetails.BestOfferEnabled", "BestOfferDetails.BestOfferEnabled"),
                Field("RensatroItemType.EbayItemType.ItemCompatibilityList.Compatibility", "ItemCompatibilityList.Compatibility"),
                Field("RensatroItemType.EbayItemType.AutoPay", "AutoPay"),
                Field("RensatroItemType.EbayItemType.PrivateListing", "PrivateListing"),
                Field("RensatroItemType.EbayItemType.ScheduleTime", "ScheduleTime"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL", "PictureDetails.PictureURL"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[0]", "PictureDetails.PictureURL[0]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[1]", "PictureDetails.PictureURL[1]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[2]", "PictureDetails.PictureURL[2]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[3]", "PictureDetails.PictureURL[3]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[4]", "PictureDetails.PictureURL[4]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[5]", "PictureDetails.PictureURL[5]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[6]", "PictureDetails.PictureURL[6]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[7]", "PictureDetails.PictureURL[7]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[8]", "PictureDetails.PictureURL[8]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[9]", "PictureDetails.PictureURL[9]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[10]", "PictureDetails.PictureURL[10]"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL[11]", "PictureDetails.PictureURL[11]"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.EAN", "ProductListingDetails.EAN"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.UPC", "ProductListingDetails.UPC"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.ISBN", "ProductListingDetails.ISBN"),
                Field("RensatroItemType.EbayItemType.PaymentMethods", "PaymentMethods"),
                Field("RensatroItemType.EbayItemType.PaymentMethods.PayPal", "PaymentMethods.PayPal"),
                Field("RensatroItemType.EbayItemType.PaymentMethods.CCAccepted", "PaymentMethods.CCAccepted"),
                Field("RensatroItemType.EbayItemType.PaymentMethods.VisaMC", "PaymentMethods.VisaMC"),
                Field("RensatroItemType.EbayItemType.PaymentMethods.COD", "PaymentMethods.COD"),
                Field("RensatroItemType.EbayItemType.PaymentMethods.CashOnPickup", "PaymentMethods.CashOnPickup"),
                Field("RensatroItemType.EbayItemType.PaymentMethods.MoneyXferAccepted", "PaymentMethods.MoneyXferAccepted"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.PaymentInstructions", "ShippingDetails.PaymentInstructions"),
                Field("RensatroItemType.EbayItemType.ShipToLocations", "ShipToLocations"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingType", "ShippingDetails.ShippingType"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.RateTableDetails.DomesticRateTable", "ShippingDetails.RateTableDetails.DomesticRateTable"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.RateTableDetails.InternationalRateTable", "ShippingDetails.RateTableDetails.InternationalRateTable"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingDiscountProfileID", "ShippingDetails.ShippingDiscountProfileID"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingDiscountProfileID", "ShippingDetails.InternationalShippingDiscountProfileID"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.PromotionalShippingDiscount", "ShippingDetails.PromotionalShippingDiscount"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalPromotionalShippingDiscount", "ShippingDetails.InternationalPromotionalShippingDiscount"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ExcludeShipToLocation", "ShippingDetails.ExcludeShipToLocation"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.GlobalShipping", "ShippingDetails.GlobalShipping"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].Service", "ShippingDetails.ShippingServiceOptions.[0].Service"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].Cost", "ShippingDetails.ShippingServiceOptions.[0].Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].AdditionalCost", "ShippingDetails.ShippingServiceOptions.[0].AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].Service", "ShippingDetails.ShippingServiceOptions.[1].Service"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].Cost", "ShippingDetails.ShippingServiceOptions.[1].Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].AdditionalCost", "ShippingDetails.ShippingServiceOptions.[1].AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].Service", "ShippingDetails.ShippingServiceOptions.[2].Service"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].Cost", "ShippingDetails.ShippingServiceOptions.[2].Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].AdditionalCost", "ShippingDetails.ShippingServiceOptions.[2].AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].Service", "ShippingDetails.ShippingServiceOptions.[3].Service"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].Cost", "ShippingDetails.ShippingServiceOptions.[3].Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].AdditionalCost", "ShippingDetails.ShippingServiceOptions.[3].AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Service", "ShippingDetails.InternationalShippingServiceOptions.[0].Service"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Cost", "ShippingDetails.InternationalShippingServiceOptions.[0].Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].AdditionalCost", "ShippingDetails.InternationalShippingServiceOptions.[0].AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Locations", "ShippingDetails.InternationalShippingServiceOptions.[0].Locations"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Service", "ShippingDetails.InternationalShippingServiceOptions.[1].Service"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Cost", "ShippingDetails.InternationalShippingServiceOptions.[1].Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].AdditionalCost", "ShippingDetails.InternationalShippingServiceOptions.[1].AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Locations", "ShippingDetails.InternationalShippingServiceOptions.[1].Locations"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Service", "ShippingDetails.InternationalShippingServiceOptions.[2].Service"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Cost", "ShippingDetails.InternationalShippingServiceOptions.[2].Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].AdditionalCost", "ShippingDetails.InternationalShippingServiceOptions.[2].AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Locations", "ShippingDetails.InternationalShippingServiceOptions.[2].Locations"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Service", "ShippingDetails.InternationalShippingServiceOptions.[3].Service"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Cost", "ShippingDetails.InternationalShippingServiceOptions.[3].Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].AdditionalCost", "ShippingDetails.InternationalShippingServiceOptions.[3].AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Locations", "ShippingDetails.InternationalShippingServiceOptions.[3].Locations"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.ReturnsAcceptedOption", "ReturnPolicy.ReturnsAcceptedOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.ReturnsWithinOption", "ReturnPolicy.ReturnsWithinOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.RefundOption", "ReturnPolicy.RefundOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.ShippingCostPaidByOption", "ReturnPolicy.ShippingCostPaidByOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.Description", "ReturnPolicy.Description"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.InternationalReturnsAcceptedOption", "ReturnPolicy.InternationalReturnsAcceptedOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.InternationalReturnsWithinOption", "ReturnPolicy.InternationalReturnsWithinOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.InternationalRefundOption", "ReturnPolicy.InternationalRefundOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.InternationalShippingCostPaidByOption", "ReturnPolicy.InternationalShippingCostPaidByOption"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerShippingProfile.ShippingProfileID", "SellerProfiles.SellerShippingProfile.ShippingProfileID"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerShippingProfile.ShippingProfileName", "SellerProfiles.SellerShippingProfile.ShippingProfileName"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerPaymentProfile.PaymentProfileID", "SellerProfiles.SellerPaymentProfile.PaymentProfileID"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerPaymentProfile.PaymentProfileName", "SellerProfiles.SellerPaymentProfile.PaymentProfileName"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerReturnProfile.ReturnProfileID", "SellerProfiles.SellerReturnProfile.ReturnProfileID"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerReturnProfile.ReturnProfileName", "SellerProfiles.SellerReturnProfile.ReturnProfileName"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.WeightMajor.Value", "ShippingPackageDetails.WeightMajor.Value"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.WeightMinor.Value", "ShippingPackageDetails.WeightMinor.Value"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.PackageDepth.Value", "ShippingPackageDetails.PackageDepth.Value"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.PackageLength.Value", "ShippingPackageDetails.PackageLength.Value"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.PackageWidth.Value", "ShippingPackageDetails.PackageWidth.Value"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.PackageType", "ShippingPackageDetails.PackageType"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.ShippingIrregular", "ShippingPackageDetails.ShippingIrregular"),
                Field("RensatroItemType.EbayItemType.Regulatory.Hazmat.SignalWord", "Regulatory.Hazmat.SignalWord"),
                Field("RensatroItemType.EbayItemType.Regulatory.Hazmat.Pictograms", "Regulatory.Hazmat.Pictograms"),
                Field("RensatroItemType.EbayItemType.Regulatory.Hazmat.Statements", "Regulatory.Hazmat.Statements"),
                Field("RensatroItemType.EbayItemType.Regulatory.Hazmat.Component", "Regulatory.Hazmat.Component"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.CompanyName", "Regulatory.Manufacturer.CompanyName"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.Street1", "Regulatory.Manufacturer.Street1"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.Street2", "Regulatory.Manufacturer.Street2"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.Country", "Regulatory.Manufacturer.Country"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.PostalCode", "Regulatory.Manufacturer.PostalCode"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.CityName", "Regulatory.Manufacturer.CityName"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.StateOrProvince", "Regulatory.Manufacturer.StateOrProvince"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.Email", "Regulatory.Manufacturer.Email"),
                Field("RensatroItemType.EbayItemType.Regulatory.Manufacturer.Phone", "Regulatory.Manufacturer.Phone"),
                Field("RensatroItemType.EbayItemType.Regulatory.EnergyEfficiencyLabel.ImageUrl", "Regulatory.EnergyEfficiencyLabel.ImageUrl"),
                Field("RensatroItemType.EbayItemType.Regulatory.EnergyEfficiencyLabel.ProductInformationsheet", "Regulatory.EnergyEfficiencyLabel.ProductInformationsheet")
            };
        }

        /// <summary>
        /// Every order field, headed by its name.
        /// </summary>
        public List<CSVMappingType> GetOrderFields()
        {
            // Builds the order catalogue. Each header is the key without its "CSVOrderType."
            // prefix, so "CSVOrderType.SLShipmentNumber" is headed "SLShipmentNumber".
            // PickOrderFields rebuilds a key by putting that prefix in front of a short name. The
            // names it receives are therefore key suffixes, which here happen to equal the
            // headers. An entry whose key lacks the prefix could not be picked at all. CountryName
            // and Country are two separate fields, and so are BuyerName and the first and last
            // name fields. A profile must choose which of them it uses. OrderID is the only entry
            // created with the identifier flag.
            return new List<CSVMappingType>
            {
                Field("CSVOrderType.OrderID", "OrderID", true),
                Field("CSVOrderType.PrivateNotes", "PrivateNotes"),
                Field("CSVOrderType.CreatedTime", "CreatedTime"),
                Field("CSVOrderType.TotalValue", "TotalValue"),
                Field("CSVOrderType.Currency", "Currency"),
                Field("CSVOrderType.SubtotalValue", "SubtotalValue"),
                Field("CSVOrderType.QuantityPurchased", "QuantityPurchased"),
                Field("CSVOrderType.Paid", "Paid"),
                Field("CSVOrderType.PaidTime", "PaidTime"),
                Field("CSVOrderType.PaymentMethod", "PaymentMethod"),
                Field("CSVOrderType.Shipped", "Shipped"),
                Field("CSVOrderType.ShippedTime", "ShippedTime"),
                Field("CSVOrderType.ShipmentTrackingNumber", "ShipmentTrackingNumber"),
                Field("CSVOrderType.ShippingCarrier", "ShippingCarrier"),
                Field("CSVOrderType.ItemCount", "ItemCount"),
                Field("CSVOrderType.ItemID", "ItemID"),
                Field("CSVOrderType.ItemTitle", "ItemTitle"),
                Field("CSVOrderType.SKU", "SKU"),
                Field("CSVOrderType.HasProblem", "HasProblem"),
                Field("CSVOrderType.BuyerName", "BuyerName"),
                Field("CSVOrderType.BuyerFirstName", "BuyerFirstName"),
                Field("CSVOrderType.BuyerLastName", "BuyerLastName"),
                Field("CSVOrderType.Street", "Street"),
                Field("CSVOrderType.AddressAddition", "AddressAddition"),
                Field("CSVOrderType.CityName", "CityName"),
                Field("CSVOrderType.StateOrProvince", "StateOrProvince"),
                Field("CSVOrderType.CountryName", "CountryName"),
                Field("CSVOrderType.Country", "Country"),
                Field("CSVOrderType.PostalCode", "PostalCode"),
                Field("CSVOrderType.Phone", "Phone"),
                Field("CSVOrderType.Email", "Email"),
                Field("CSVOrderType.BuyerUserID", "BuyerUserID"),
                Field("CSVOrderType.BuyerCheckoutMessage", "BuyerCheckoutMessage"),
                Field("CSVOrderType.SLShipmentNumber", "SLShipmentNumber")
            };
        }

        #endregion

        #region Predefined profiles

        /// <summary>
        /// The program's own listing format: every listing field once. The picture list and the
        /// payment-method list stand for the single picture and payment-method columns, and the
        /// site is written by name, so those columns are left out.
        /// </summary>
        public List<CSVMappingType> GetRensatroItemMapping()
        {
            // Filters the full listing catalogue and keeps its order. Three tests drop entries.
            // The first drops any key starting with
            // "RensatroItemType.EbayItemType.PictureDetails.PictureURL[", which are the twelve
            // slots [0] to [11]. The second drops any key starting with
            // "RensatroItemType.EbayItemType.PaymentMethods.", which are the six flags from PayPal
            // to MoneyXferAccepted. The third drops the SiteID key. Because the two prefixes end
            // in "[" and ".", the bare "...PictureDetails.PictureURL" and "...PaymentMethods" keys
            // don't start with them and stay in. Worked through, 12 + 6 + 1 = 19 entries are
            // removed, and every other entry, Site included, passes through.
            return GetItemFields().Where(x => !x.InternValueID.StartsWith("RensatroItemType.EbayItemType.PictureDetails.PictureURL[")
                                              && !x.InternValueID.StartsWith("RensatroItemType.EbayItemType.PaymentMethods.")
                                              && x.InternValueID != "RensatroItemType.EbayItemType.SiteID").ToList();
        }

        /// <summary>
        /// The column names of eBay's file exchange (CSV manager) format.
        /// </summary>
        public List<CSVMappingType> GetEbayCSVManagerMapping()
        {
            // Maps the program's keys to eBay file exchange column names. The key strings are
            // copied verbatim from GetItemFields and must stay identical to them. Leading
            // asterisks are part of the header text, and therefore also part of DisplayName. Slot
            // numbers shift by one: key index [0] is headed "ShippingService-1" or
            // "IntlShippingService-1", and [3] becomes "-4". Each domestic slot has three columns,
            // and each international slot has four, counting Locations. Pictures go through the
            // single list key as "PicURL", and PayPal is the only payment flag. Seller profiles
            // are mapped by name, not ID. SKU becomes "CustomLabel", and SiteID, Currency and
            // Country have no column.
            return new List<CSVMappingType>
            {
                Field("RensatroItemType.Action", "*Action"),
                Field("RensatroItemType.ItemID", "ItemID", true),
                Field("RensatroItemType.EbayItemType.SKU", "CustomLabel"),
                Field("RensatroItemType.EbayItemType.PrimaryCategory.CategoryID", "*Category"),
                Field("RensatroItemType.EbayItemType.SecondaryCategory.CategoryID", "Category2"),
                Field("RensatroItemType.EbayItemType.Storefront.StoreCategoryID", "StoreCategory"),
                Field("RensatroItemType.EbayItemType.Storefront.StoreCategory2ID", "StoreCategory2"),
                Field("RensatroItemType.EbayItemType.Title", "*Title"),
                Field("RensatroItemType.EbayItemType.SubTitle", "Subtitle"),
                Field("RensatroItemType.EbayItemType.ConditionID", "*ConditionID"),
                Field("RensatroItemType.EbayItemType.ConditionDescription", "ConditionDescription"),
                Field("RensatroItemType.EbayItemType.Description", "*Description"),
                Field("RensatroItemType.EbayItemType.ListingType", "*Format"),
                Field("RensatroItemType.EbayItemType.ListingDuration", "*Duration"),
                Field("RensatroItemType.EbayItemType.StartPrice.Value", "*StartPrice"),
                Field("RensatroItemType.EbayItemType.BuyItNowPrice.Value", "BuyItNowPrice"),
                Field("RensatroItemType.EbayItemType.ReservePrice.Value", "ReservePrice"),
                Field("RensatroItemType.EbayItemType.Quantity", "*Quantity"),
                Field("RensatroItemType.EbayItemType.LotSize", "LotSize"),
                Field("RensatroItemType.EbayItemType.PictureDetails.PictureURL", "PicURL"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.EAN", "Product:EAN"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.UPC", "Product:UPC"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.ISBN", "Product:ISBN"),
                Field("RensatroItemType.EbayItemType.Location", "*Location"),
                Field("RensatroItemType.EbayItemType.PostalCode", "PostalCode"),
                Field("RensatroItemType.EbayItemType.DispatchTimeMax", "*DispatchTimeMax"),
                Field("RensatroItemType.EbayItemType.VATDetails.VATPercent", "VATPercent"),
                Field("RensatroItemType.EbayItemType.BestOfferDetails.BestOfferEnabled", "BestOfferEnabled"),
                Field("RensatroItemType.EbayItemType.ListingDetails.BestOfferAutoAcceptPrice.Value", "BestOfferAutoAcceptPrice"),
                Field("RensatroItemType.EbayItemType.ListingDetails.MinimumBestOfferPrice.Value", "MinimumBestOfferPrice"),
                Field("RensatroItemType.EbayItemType.ScheduleTime", "ScheduleTime"),
                Field("RensatroItemType.EbayItemType.PaymentMethods.PayPal", "PayPalAccepted"),
                Field("RensatroItemType.EbayItemType.PayPalEmailAddress", "PayPalEmailAddress"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingType", "ShippingType"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].Service", "ShippingService-1:Option"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].Cost", "ShippingService-1:Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].AdditionalCost", "ShippingService-1:AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].Service", "ShippingService-2:Option"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].Cost", "ShippingService-2:Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].AdditionalCost", "ShippingService-2:AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].Service", "ShippingService-3:Option"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].Cost", "ShippingService-3:Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].AdditionalCost", "ShippingService-3:AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].Service", "ShippingService-4:Option"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].Cost", "ShippingService-4:Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].AdditionalCost", "ShippingService-4:AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Service", "IntlShippingService-1:Option"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Cost", "IntlShippingService-1:Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].AdditionalCost", "IntlShippingService-1:AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Locations", "IntlShippingService-1:Locations"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Service", "IntlShippingService-2:Option"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Cost", "IntlShippingService-2:Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].AdditionalCost", "IntlShippingService-2:AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Locations", "IntlShippingService-2:Locations"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Service", "IntlShippingService-3:Option"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Cost", "IntlShippingService-3:Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].AdditionalCost", "IntlShippingService-3:AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Locations", "IntlShippingService-3:Locations"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Service", "IntlShippingService-4:Option"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Cost", "IntlShippingService-4:Cost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].AdditionalCost", "IntlShippingService-4:AdditionalCost"),
                Field("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Locations", "IntlShippingService-4:Locations"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.ReturnsAcceptedOption", "*ReturnsAcceptedOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.ReturnsWithinOption", "ReturnsWithinOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.RefundOption", "RefundOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.ShippingCostPaidByOption", "ShippingCostPaidByOption"),
                Field("RensatroItemType.EbayItemType.ReturnPolicy.Description", "AdditionalDetails"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerShippingProfile.ShippingProfileName", "ShippingProfileName"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerReturnProfile.ReturnProfileName", "ReturnProfileName"),
                Field("RensatroItemType.EbayItemType.SellerProfiles.SellerPaymentProfile.PaymentProfileName", "PaymentProfileName"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.WeightMajor.Value", "WeightMajor"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.WeightMinor.Value", "WeightMinor"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.PackageDepth.Value", "PackageDepth"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.PackageLength.Value", "PackageLength"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.PackageWidth.Value", "PackageWidth"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.PackageType", "PackageType"),
                Field("RensatroItemType.EbayItemType.ShippingPackageDetails.ShippingIrregular", "ShippingIrregular")
            };
        }

        /// <summary>
        /// The stock list: the same eight columns, in the same order, that the inventory record
        /// writer puts in each row.
        /// </summary>
        public List<CSVMappingType> GetInventoryMapping()
        {
            // Defines eight columns whose headers drop the key's path.
            // "RensatroItemType.EbayItemType.StartPrice.Value" is headed "StartPrice", and the
            // product codes are headed "EAN", "UPC" and "ISBN" rather than
            // "ProductListingDetails.EAN" and the like. Column order is the order of this list,
            // with ItemStatus placed before the identifying ItemID. The keys are copied from
            // GetItemFields and must stay identical to them, even though the headers differ from
            // those in the full catalogue.
            return new List<CSVMappingType>
            {
                Field("RensatroItemType.ItemStatus", "ItemStatus"),
                Field("RensatroItemType.ItemID", "ItemID", true),
                Field("RensatroItemType.EbayItemType.SKU", "SKU"),
                Field("RensatroItemType.EbayItemType.Quantity", "Quantity"),
                Field("RensatroItemType.EbayItemType.StartPrice.Value", "StartPrice"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.EAN", "EAN"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.UPC", "UPC"),
                Field("RensatroItemType.EbayItemType.ProductListingDetails.ISBN", "ISBN")
            };
        }

        /// <summary>
        /// eBay's parts-compatibility format. The export names the columns "ItemID" and "SKU" and
        /// adds the compatibility names after them.
        /// </summary>
        public List<CSVMappingType> GetVehicleCompatibilityMapping()
        {
            // Defines only the two fixed columns. ItemID carries the identifier flag, and SKU is
            // mapped under the plain header "SKU" rather than "CustomLabel" as in
            // GetEbayCSVManagerMapping. No compatibility entry appears in this list, so the
            // "ItemCompatibilityList.Compatibility" key from GetItemFields is not part of this
            // profile's columns.
            return new List<CSVMappingType>
            {
                Field("RensatroItemType.ItemID", "ItemID", true),
                Field("RensatroItemType.EbayItemType.SKU", "SKU")
            };
        }

        /// <summary>
        /// The program's own order format is the whole order catalogue, in catalogue order, with
        /// OrderID as identifier. Unlike GetRensatroItemMapping, nothing is filtered out here.
        /// </summary>
        public List<CSVMappingType> GetRensatroOrderMapping()
        {
            // Passes the catalogue straight through. Any field added to GetOrderFields therefore
            // also appears in this profile, and the list is freshly built on each call.
            return GetOrderFields();
        }

        /// <summary>
        /// Marks orders as paid or shipped, with the tracking number.
        /// </summary>
        public List<CSVMappingType> GetCompleteSaleMapping()
        {
            // Picks six order fields in the order given here, which need not match catalogue
            // order. PaidTime is not among them, so this profile carries the paid flag without its
            // time. The shipped side carries ShippedTime, the tracking number and the carrier.
            // OrderID keeps the identifier flag it was given in GetOrderFields. Every name must be
            // a key suffix that exists in GetOrderFields, or PickOrderFields throws before any
            // list is returned.
            return PickOrderFields("OrderID", "Paid", "Shipped", "ShippedTime", "ShipmentTrackingNumber", "ShippingCarrier");
        }

        /// <summary>
        /// The order's delivery address and its label numbers.
        /// </summary>
        public List<CSVMappingType> GetShippinglabelMapping()
        {
            // Picks thirteen order fields. The address uses the single BuyerName rather than the
            // first and last name fields, and the country comes from "Country", not "CountryName".
            // The result follows the order of the names here, so PostalCode comes before CityName
            // even though the catalogue lists CityName first. As with every pick, a misspelled
            // name fails when the method is called rather than being skipped.
            return PickOrderFields("OrderID", "SLShipmentNumber", "ShipmentTrackingNumber", "ShippingCarrier", "BuyerName", "Street",
                "AddressAddition", "PostalCode", "CityName", "StateOrProvince", "Country", "Phone", "Email");
        }

        #endregion

        #region Helper

        /// <summary>
        /// Builds a profile from short order field names. A fresh catalogue is built once per call,
        /// and each name is looked up in it, so the result follows the order of the names given.
        /// For example, PickOrderFields("OrderID", "Paid") looks for "CSVOrderType.OrderID" and
        /// then "CSVOrderType.Paid". It returns those two entries with headers "OrderID" and
        /// "Paid", and the first one is flagged as identifier. An empty names array yields an empty
        /// list. A name given twice yields the same object twice, so changing one of them changes
        /// the other.
        /// </summary>
        private List<CSVMappingType> PickOrderFields(params string[] names)
        {
            // The catalogue is built once before the lookups, so every name is searched in the
            // same list. The entries returned are the objects from this list.
            var fields = GetOrderFields();
            // First with a predicate throws InvalidOperationException when no entry matches. An
            // unknown name therefore stops the whole pick instead of leaving a gap. The ==
            // comparison is ordinal and case-sensitive, so "orderid" does not match. A null name
            // becomes "CSVOrderType." and also throws, and a null array makes Select throw
            // ArgumentNullException.
            return names.Select(n => fields.First(f => f.InternValueID == "CSVOrderType." + n)).ToList();
        }

        /// <summary>
        /// Creates one mapping entry. It is static because it touches no instance state. The header
        /// is copied into both CSVHeaderField and DisplayName, so in every profile here the
        /// displayed name equals the column header, with the asterisk included in the eBay profile.
        /// isIdentifier defaults to false, so any call without a third argument yields a
        /// non-identifying entry.
        /// </summary>
        private static CSVMappingType Field(string internValueID, string header, bool isIdentifier = false)
        {
            // No argument is checked. A null key or header is stored as given, and nothing here
            // stops two entries in one list from sharing a key or a header.
            return new CSVMappingType
            {
                InternValueID = internValueID,
                CSVHeaderField = header,
                DisplayName = header,
                IsIdentifier = isIdentifier
            };
        }

        #endregion
    }
}

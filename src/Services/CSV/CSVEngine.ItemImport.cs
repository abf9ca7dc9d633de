/*
 * Builds one CSVItemType from the CSV record the reader is on. It walks the import profile's
 * mappings, each pairing a CSV header with an internal target key, and routes each non-empty cell
 * whose key matches a case to the matching item property. Values are stored either as raw text or
 * through typed helpers for numbers, dates, enums, booleans and lists. Columns whose headers start
 * with the profile's item-specific prefix are then collected as name/value item specifics. The
 * typed helpers share one warnings list, and if it holds anything after the pass, its entries
 * become the item's warning status. A second method passes an already built list of items, in
 * order, to the per-item import handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using rensatro.Models;
using rensatro.Models.CSV;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using SentrySdk = Sentry.SentrySdk;

namespace rensatro.Services.CSV;

public static partial class CSVEngine {
    /// <summary>
    /// Reads only the record the reader is currently positioned on. The caller must already have
    /// read the header row, because both the named field lookups and HeaderRecord depend on it, and
    /// must have advanced to a data row. A new item is built on every call, and nothing carries
    /// over between records except the profile.
    /// </summary>
    private static CSVItemType GetItemRecord(CsvReader csv, RensatroCSVProfileType profile) {
        // These defaults hold when the profile maps no status or action column, or when that cell
        // is blank, so such a row imports as a draft to add. PaymentMethods starts as an empty
        // list because the per-method flag cases below call Add on it directly and would throw on
        // null.
        var item = new CSVItemType {
            ItemStatus = ItemStatusCodeType.Draft,
            Action = ItemActionCodeType.Add,
            PaymentMethods = new List<BuyerPaymentMethodCodeType>()
        };

        // Passed to the number, date, enum and boolean helpers and read only after both loops. Its
        // entries therefore follow mapping order first and then header order.
        List<string> warnings = new();

        // Mappings are applied in profile order, so a later mapping overwrites an earlier one that
        // targets the same property; this matters for the list-valued cases below. A mapping whose
        // key matches no case is silently ignored.
        foreach (CSVMappingType mapping in profile.Mapping) {
            // The raw cell is fetched by header name for every mapping, even for cases that
            // re-read the same cell through a typed list conversion. This string is what the
            // emptiness test below checks.
            string dataField = csv.GetField(mapping.CSVHeaderField);

            // A blank cell never clears a value: the property keeps its default or whatever an
            // earlier mapping set. For example, a blank status cell leaves ItemStatus at Draft,
            // and a blank flag cell adds no payment method.
            if (string.IsNullOrEmpty(dataField)) {
                continue;
            }

            // Keys are matched by exact, case-sensitive string comparison with the mapping's
            // InternValueID.
            switch (mapping.InternValueID) {
                // Status and action use the case-sensitive Enum.TryParse overload, so "Draft"
                // yields Draft while "draft" or "Drafted" yields Error. Unlike the other enum
                // fields, a failure here adds no warning; it only stores the Error member.
                // Enum.TryParse also accepts numeric text, so "3" succeeds even when no member has
                // that value.
                case "RensatroItemType.ItemStatus":
                    item.ItemStatus = Enum.TryParse(dataField, out ItemStatusCodeType itemStatus) ? itemStatus : ItemStatusCodeType.Error;
                    break;

                case "RensatroItemType.Action":
                    item.Action = Enum.TryParse(dataField, out ItemActionCodeType action) ? action : ItemActionCodeType.Error;
                    break;

                // Identifiers and notes are stored exactly as read, with no trimming or
                // validation.
                case "RensatroItemType.ItemID":
                    item.ItemID = dataField;
                    break;

                case "RensatroItemType.PrivateNotes":
                    item.PrivateNotes = dataField;
                    break;

                // Integer-like fields go through the generic number helper along with the display
                // name, the warnings list and the profile. TemplateID, SiteID, ConditionID,
                // Quantity, LotSize and DispatchTimeMax are parsed as int, while the store
                // category and seller profile IDs are parsed as long.
                case "RensatroItemType.TemplateID":
                    item.TemplateID = GetNumberField<int?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                // Created, LastUpdate and ScheduleTime use the date helper, which receives the
                // profile along with the display name and the warnings list.
                case "RensatroItemType.Created":
                    item.Created = GetDateTimeField(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.LastUpdate":
                    item.LastUpdate = GetDateTimeField(dataField, mapping.DisplayName, warnings, profile);
                    break;

                // Site and SiteID are filled independently from their own columns, and nothing
                // here checks that they agree. Enum fields from here on use GetEnumField with the
                // warnings list, not the Error fallback used for status and action.
                case "RensatroItemType.EbayItemType.Site":
                    item.Site = GetEnumField<SiteCodeType?>(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.SiteID":
                    item.SiteID = GetNumberField<int?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.Currency":
                    item.Currency = GetEnumField<CurrencyCodeType?>(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.ListingType":
                    item.ListingType = GetEnumField<ListingTypeCodeType?>(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.Country":
                    item.Country = GetEnumField<CountryCodeType?>(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.Title":
                    item.Title = dataField;
                    break;

                case "RensatroItemType.EbayItemType.SubTitle":
                    item.SubTitle = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ConditionID":
                    item.ConditionID = GetNumberField<int?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ConditionDescription":
                    item.ConditionDescription = dataField;
                    break;

                case "RensatroItemType.EbayItemType.SKU":
                    item.SKU = dataField;
                    break;

                // Primary and secondary category IDs are kept as raw text, unlike the store
                // category IDs below, which are parsed as long.
                case "RensatroItemType.EbayItemType.PrimaryCategory.CategoryID":
                    item.PrimaryCategoryID = dataField;
                    break;

                case "RensatroItemType.EbayItemType.SecondaryCategory.CategoryID":
                    item.SecondaryCategoryID = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Storefront.StoreCategoryID":
                    item.StoreCategoryID = GetNumberField<long?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.Storefront.StoreCategory2ID":
                    item.StoreCategory2ID = GetNumberField<long?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.Quantity":
                    item.Quantity = GetNumberField<int?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.LotSize":
                    item.LotSize = GetNumberField<int?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                // Money amounts are parsed as double and only the numeric value is imported. The
                // currency comes solely from the separate Currency column.
                case "RensatroItemType.EbayItemType.StartPrice.Value":
                    item.StartPrice = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.BuyItNowPrice.Value":
                    item.BuyItNowPrice = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ReservePrice.Value":
                    item.ReservePrice = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.DiscountPriceInfo.OriginalRetailPrice.Value":
                    item.OriginalRetailPrice = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ListingDetails.BestOfferAutoAcceptPrice.Value":
                    item.BestOfferAutoAcceptPrice = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ListingDetails.MinimumBestOfferPrice.Value":
                    item.MinimumBestOfferPrice = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                // ListingDuration is stored as text, so any duration code is accepted here without
                // checking.
                case "RensatroItemType.EbayItemType.ListingDuration":
                    item.ListingDuration = dataField;
                    break;

                // Description and payment instructions are the only text fields that go through
                // the profile-based cleaning helper. Every other text column is stored exactly as
                // read.
                case "RensatroItemType.EbayItemType.Description":
                    item.Description = GetCleanedStringField(dataField, profile);
                    break;

                case "RensatroItemType.EbayItemType.PostalCode":
                    item.PostalCode = dataField;
                    break;

                // VATPercent is the only field parsed as float.
                case "RensatroItemType.EbayItemType.VATDetails.VATPercent":
                    item.VATPercent = GetNumberField<float?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.Location":
                    item.Location = dataField;
                    break;

                case "RensatroItemType.EbayItemType.PayPalEmailAddress":
                    item.PayPalEmailAddress = dataField;
                    break;

                case "RensatroItemType.EbayItemType.DispatchTimeMax":
                    item.DispatchTimeMax = GetNumberField<int?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                // Boolean fields store the helper's result directly, so whatever it returns for
                // unrecognised text is what the item holds.
                case "RensatroItemType.EbayItemType.eBayPlus":
                    item.EbayPlus = GetBooleanField(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.BestOfferDetails.BestOfferEnabled":
                    item.BestOfferEnabled = GetBooleanField(dataField, mapping.DisplayName, warnings);
                    break;

                // Compatibility entries come from the reader's type conversion of the same cell to
                // List<ItemCompatibilityType>, not from the dataField string. How one cell splits
                // into entries depends on the converter registered with the reader.
                case "RensatroItemType.EbayItemType.ItemCompatibilityList.Compatibility":
                    item.KTypes = csv.GetField<List<ItemCompatibilityType>>(mapping.CSVHeaderField);
                    break;

                case "RensatroItemType.EbayItemType.AutoPay":
                    item.AutoPay = GetBooleanField(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.PrivateListing":
                    item.PrivateListing = GetBooleanField(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.ScheduleTime":
                    item.ScheduleTime = GetDateTimeField(dataField, mapping.DisplayName, warnings, profile);
                    break;

                // The whole-list picture column replaces PictureURL outright. If it is mapped
                // after indexed picture columns, it discards the URLs they added; if mapped before
                // them, the indexed URLs are appended to its list.
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL":
                    item.PictureURL = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                // Größe des Arrays für die Bilder überschreiben wir hier dynamisch, daher ist eine Prüfung auf die einzelnen Indizes am Array nicht notwendig
                // Laut der eBay Doku sind maximal 12 Bilder erlaubt (siehe ItemType.PictureDetails.PictureURL)
                // https://developer.ebay.com/devzone/xml/docs/reference/ebay/types/ItemType.html#PictureDetails
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[0]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[1]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[2]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[3]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[4]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[5]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[6]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[7]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[8]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[9]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[10]":
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL[11]":
                    // Indexed picture columns append in mapping order rather than writing to their
                    // index, and blank cells were already skipped. So mappings for [0], [2] and
                    // [5] with [2] blank give a two-entry list at positions 0 and 1. If no picture
                    // cell is filled, no list is created here.
                    item.PictureURL ??= new List<string>();
                    item.PictureURL.Add(dataField);
                    break;

                // Product identifiers stay text, so leading zeros in EAN, UPC or ISBN values are
                // kept.
                case "RensatroItemType.EbayItemType.ProductListingDetails.EAN":
                    item.EAN = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ProductListingDetails.UPC":
                    item.UPC = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ProductListingDetails.ISBN":
                    item.ISBN = dataField;
                    break;

                // The list column replaces the whole PaymentMethods list, including the default
                // empty list and any methods added by flag columns mapped earlier. Flag columns
                // mapped later append to the new list.
                case "RensatroItemType.EbayItemType.PaymentMethods":
                    item.PaymentMethods = csv.GetField<List<BuyerPaymentMethodCodeType>>(mapping.CSVHeaderField);
                    break;

                // Each flag column adds its method only when the helper returns true; false or any
                // other result leaves the list as it is. No duplicate check is made, so a method
                // named in the list column and also set by its flag appears twice.
                case "RensatroItemType.EbayItemType.PaymentMethods.PayPal":
                    if (GetBooleanField(dataField, mapping.DisplayName, warnings) == true) {
                        item.PaymentMethods.Add(BuyerPaymentMethodCodeType.PayPal);
                    }

                    break;

                case "RensatroItemType.EbayItemType.PaymentMethods.CCAccepted":
                    if (GetBooleanField(dataField, mapping.DisplayName, warnings) == true) {
                        item.PaymentMethods.Add(BuyerPaymentMethodCodeType.CCAccepted);
                    }

                    break;

                case "RensatroItemType.EbayItemType.PaymentMethods.VisaMC":
                    if (GetBooleanField(dataField, mapping.DisplayName, warnings) == true) {
                        item.PaymentMethods.Add(BuyerPaymentMethodCodeType.VisaMC);
                    }

                    break;

                case "RensatroItemType.EbayItemType.PaymentMethods.COD":
                    if (GetBooleanField(dataField, mapping.DisplayName, warnings) == true) {
                        item.PaymentMethods.Add(BuyerPaymentMethodCodeType.COD);
                    }

                    break;

                case "RensatroItemType.EbayItemType.PaymentMethods.CashOnPickup":
                    if (GetBooleanField(dataField, mapping.DisplayName, warnings) == true) {
                        item.PaymentMethods.Add(BuyerPaymentMethodCodeType.CashOnPickup);
                    }

                    break;

                case "RensatroItemType.EbayItemType.PaymentMethods.MoneyXferAccepted":
                    if (GetBooleanField(dataField, mapping.DisplayName, warnings) == true) {
                        item.PaymentMethods.Add(BuyerPaymentMethodCodeType.MoneyXferAccepted);
                    }

                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.PaymentInstructions":
                    item.PaymentInstructions = GetCleanedStringField(dataField, profile);
                    break;

                // Ship-to and excluded locations use the reader's List<string> conversion of the
                // same cell, so the separator is decided by the registered converter.
                case "RensatroItemType.EbayItemType.ShipToLocations":
                    item.ShipToLocations = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingType":
                    item.ShippingType = GetEnumField<ShippingTypeCodeType?>(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.RateTableDetails.DomesticRateTable":
                    item.DomesticRateTable = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.RateTableDetails.InternationalRateTable":
                    item.InternationalRateTable = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingDiscountProfileID":
                    item.ShippingDiscountProfileID = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingDiscountProfileID":
                    item.InternationalShippingDiscountProfileID = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.PromotionalShippingDiscount":
                    item.PromotionalShippingDiscount = GetBooleanField(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalPromotionalShippingDiscount":
                    item.InternationalPromotionalShippingDiscount = GetBooleanField(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ExcludeShipToLocation":
                    item.ExcludeShipToLocation = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.GlobalShipping":
                    item.GlobalShipping = GetBooleanField(dataField, mapping.DisplayName, warnings);
                    break;

                // Service slots [0] to [3] map to properties numbered 1 to 4, so the key ending
                // "[0].Cost" fills ShippingServiceCost1. Service names stay text, while cost and
                // additional cost are parsed as double.
                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].Service":
                    item.ShippingServiceOption1 = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].Cost":
                    item.ShippingServiceCost1 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[0].AdditionalCost":
                    item.ShippingServiceAdditionalCost1 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].Service":
                    item.ShippingServiceOption2 = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].Cost":
                    item.ShippingServiceCost2 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[1].AdditionalCost":
                    item.ShippingServiceAdditionalCost2 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].Service":
                    item.ShippingServiceOption3 = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].Cost":
                    item.ShippingServiceCost3 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[2].AdditionalCost":
                    item.ShippingServiceAdditionalCost3 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].Service":
                    item.ShippingServiceOption4 = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].Cost":
                    item.ShippingServiceCost4 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.[3].AdditionalCost":
                    item.ShippingServiceAdditionalCost4 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                // International options use the same offset and add a per-slot Locations list, so
                // "[2].Locations" fills IntlShippingServiceLocations3.
                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Service":
                    item.IntlShippingServiceOption1 = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Cost":
                    item.IntlShippingServiceCost1 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].AdditionalCost":
                    item.IntlShippingServiceAdditionalCost1 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[0].Locations":
                    item.IntlShippingServiceLocations1 = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Service":
                    item.IntlShippingServiceOption2 = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Cost":
                    item.IntlShippingServiceCost2 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].AdditionalCost":
                    item.IntlShippingServiceAdditionalCost2 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[1].Locations":
                    item.IntlShippingServiceLocations2 = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Service":
                    item.IntlShippingServiceOption3 = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Cost":
                    item.IntlShippingServiceCost3 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].AdditionalCost":
                    item.IntlShippingServiceAdditionalCost3 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[2].Locations":
                    item.IntlShippingServiceLocations3 = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Service":
                    item.IntlShippingServiceOption4 = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Cost":
                    item.IntlShippingServiceCost4 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].AdditionalCost":
                    item.IntlShippingServiceAdditionalCost4 = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.[3].Locations":
                    item.IntlShippingServiceLocations4 = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                // Return policy options are stored as raw text, with no check against any allowed
                // set of values.
                case "RensatroItemType.EbayItemType.ReturnPolicy.ReturnsAcceptedOption":
                    item.ReturnsAcceptedOption = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ReturnPolicy.ReturnsWithinOption":
                    item.ReturnsWithinOption = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ReturnPolicy.RefundOption":
                    item.RefundOption = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ReturnPolicy.ShippingCostPaidByOption":
                    item.ShippingCostPaidByOption = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ReturnPolicy.Description":
                    item.ReturnDescription = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ReturnPolicy.InternationalReturnsAcceptedOption":
                    item.IntlReturnsAcceptedOption = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ReturnPolicy.InternationalReturnsWithinOption":
                    item.IntlReturnsWithinOption = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ReturnPolicy.InternationalRefundOption":
                    item.IntlRefundOption = dataField;
                    break;

                case "RensatroItemType.EbayItemType.ReturnPolicy.InternationalShippingCostPaidByOption":
                    item.IntlShippingCostPaidByOption = dataField;
                    break;

                // Seller profile IDs are parsed as long while their names stay text. Both can be
                // set for the same profile, and nothing here checks that they refer to the same
                // one.
                case "RensatroItemType.EbayItemType.SellerProfiles.SellerShippingProfile.ShippingProfileID":
                    item.ShippingProfileID = GetNumberField<long?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.SellerProfiles.SellerShippingProfile.ShippingProfileName":
                    item.ShippingProfileName = dataField;
                    break;

                case "RensatroItemType.EbayItemType.SellerProfiles.SellerPaymentProfile.PaymentProfileID":
                    item.PaymentProfileID = GetNumberField<long?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.SellerProfiles.SellerPaymentProfile.PaymentProfileName":
                    item.PaymentProfileName = dataField;
                    break;

                case "RensatroItemType.EbayItemType.SellerProfiles.SellerReturnProfile.ReturnProfileID":
                    item.ReturnProfileID = GetNumberField<long?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.SellerProfiles.SellerReturnProfile.ReturnProfileName":
                    item.ReturnProfileName = dataField;
                    break;

                // Package weights and dimensions are parsed as double, and no unit is attached
                // here.
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.WeightMajor.Value":
                    item.WeightMajorValue = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingPackageDetails.WeightMinor.Value":
                    item.WeightMinorValue = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingPackageDetails.PackageDepth.Value":
                    item.PackageDepthValue = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingPackageDetails.PackageLength.Value":
                    item.PackageLengthValue = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                case "RensatroItemType.EbayItemType.ShippingPackageDetails.PackageWidth.Value":
                    item.PackageWidthValue = GetNumberField<double?>(dataField, mapping.DisplayName, warnings, profile);
                    break;

                // PackageType uses the enum helper, while the irregular flag uses the boolean
                // helper.
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.PackageType":
                    item.PackageType = GetEnumField<ShippingPackageCodeType?>(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.ShippingPackageDetails.ShippingIrregular":
                    item.PackageIrregular = GetBooleanField(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Hazmat.SignalWord":
                    item.HazmatSignalWord = dataField;
                    break;

                // Hazmat pictograms and statements are list conversions of the cell, while the
                // signal word and component stay text.
                case "RensatroItemType.EbayItemType.Regulatory.Hazmat.Pictograms":
                    item.Pictograms = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Hazmat.Statements":
                    item.Statements = csv.GetField<List<string>>(mapping.CSVHeaderField);
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Hazmat.Component":
                    item.HazmatComponent = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.CompanyName":
                    item.ManufacturerCompanyName = dataField;
                    break;

                // Street1 and Street2 go to ManufacturerStreet and ManufacturerAddressAddition.
                // Among the manufacturer fields, only the country is parsed, as an enum with
                // warnings.
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Street1":
                    item.ManufacturerStreet = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Street2":
                    item.ManufacturerAddressAddition = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Country":
                    item.ManufacturerCountry = GetEnumField<CountryCodeType?>(dataField, mapping.DisplayName, warnings);
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.PostalCode":
                    item.ManufacturerPostalCode = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.CityName":
                    item.ManufacturerCityName = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.StateOrProvince":
                    item.ManufacturerStateOrProvince = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Email":
                    item.ManufacturerEmail = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Phone":
                    item.ManufacturerPhone = dataField;
                    break;

                // Energy label URL and information sheet are stored as text without checking their
                // format.
                case "RensatroItemType.EbayItemType.Regulatory.EnergyEfficiencyLabel.ImageUrl":
                    item.EnergyEfficiencyLabelImageUrl = dataField;
                    break;

                case "RensatroItemType.EbayItemType.Regulatory.EnergyEfficiencyLabel.ProductInformationsheet":
                    item.EnergyEfficiencyLabelProductInformationsheet = dataField;
                    break;
            }
        }

        // Item specifics are read only when the profile defines a prefix, and without one the
        // property is left untouched. With a prefix, a fresh list is always assigned, so the item
        // gets an empty list when no header matches or every matching cell is blank.
        if (!string.IsNullOrEmpty(profile.ItemSpecificPrefix)) {
            item.ItemSpecifics = new List<NameValueListType>();

            // Headers are matched with the default string.StartsWith, which is case-sensitive and
            // culture-sensitive, and they are scanned in header order. These columns are read
            // whether or not they also appear in the mapping, so a prefixed column that is also
            // mapped to a known key feeds both.
            foreach (string header in csv.HeaderRecord.Where(x => x.StartsWith(profile.ItemSpecificPrefix!))) {
                string dataField = csv.GetField(header);

                // Blank cells are skipped, so no specific is created with an empty value list.
                if (string.IsNullOrEmpty(dataField)) {
                    continue;
                }
                // The value list comes from the reader's List<string> conversion, so the
                // registered converter decides how one cell splits into several values.
                List<string> values = csv.GetField<List<string>>(header);

                // With the combine setting on and more than 30 values (31 or more), the values go
                // to CombineItemSpecifics and all the entries it returns are appended. With 30 or
                // fewer values, or with the setting off, the header becomes a single specific
                // holding every value.
                if (SettingsHelper.Settings.ImportExportSettings.CsvCombineItemSpecifics && values.Count > 30) {
                    // The name is the header with the leading prefix removed: with prefix "IS_",
                    // the header "IS_Size" becomes "Size" and "IS_IS_X" becomes "IS_X".
                    item.ItemSpecifics.AddRange(CombineItemSpecifics(header.Substring(profile.ItemSpecificPrefix.Length), values));
                }
                else {
                    item.ItemSpecifics.Add(new NameValueListType {
                        Name = header.Substring(profile.ItemSpecificPrefix.Length),
                        Value = values
                    });
                }
            }
        }

        // The warning status is set only when at least one warning was collected; otherwise the
        // item's process status is not touched here. Warnings are joined with newlines, so entries
        // "A" and "B" become one message with "A" and "B" on separate lines.
        if (warnings.Any()) {
            item.SetProcessStatus(string.Join("\n", warnings), ProcessStatusCodeType.Warning);
        }

        // The item is returned even when it carries warnings or when status or action fell back to
        // Error, so callers must check those values themselves.
        return item;
    }

    /// <summary>
    /// Handles an already built list in order, making one HandleItemImport call per item.
    /// </summary>
    public static void HandleItemsImport(List<CSVItemType>? items) {
        // A null or empty list is treated as nothing to do rather than as an error.
        if (items == null || !items.Any()) {
            return;
        }

        foreach (CSVItemType item in items) {
            // Items are handled one after another. If one call throws, the loop ends and the
            // remaining items are not handled.
            HandleItemImport(item);
        }
    }
}

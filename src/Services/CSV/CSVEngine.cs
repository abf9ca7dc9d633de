/*
 * Exports listings and orders to CSV and imports listing rows and complete-sale rows. A profile
 * sets the encoding, culture, delimiter, date format, list separator and the mapping from column
 * headers to value keys. Export loads or takes the items, gathers item-specific names as extra
 * columns, writes a header row from the mapping, then writes one row per item (or per purchased
 * item of an order) by looking each key up in a switch. Import turns field text into typed values
 * through the parsers, which collect warnings. HandleItemImport then copies a row onto a new or
 * stored listing through the Set methods, which create nested objects only when a value needs
 * them. The static constructor loads the localized messages that these warnings and statuses
 * embed.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using rensatro.Models;
using rensatro.Models.CSV;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace rensatro.Services.CSV
{
    public static partial class CSVEngine
    {
        /// <summary>
        /// Created once in the static constructor and shared by every caller of the class, since
        /// the property is static.
        /// </summary>
        public static ProfileMapping ProfileMapping { get; set; }
        /// <summary>
        /// Set from resources in the static constructor and placed inside each parser warning as
        /// "column: message (value)". If that lookup throws, these stay null, and string
        /// interpolation renders null as an empty part.
        /// </summary>
        private static string NumberErrorMessage { get; set; }
        private static string BooleanErrorMessage { get; set; }
        private static string EnumErrorMessage { get; set; }
        private static string DateErrorMessage { get; set; }

        /// <summary>
        /// Runs once, before the first use of any member. The catch matters because an exception
        /// leaving a static constructor would make every later use of the class throw
        /// TypeInitializationException.
        /// </summary>
        static CSVEngine()
        {
            try
            {
                // Assigned before the resource lookups, so the mapping is already set if one of
                // the lookups throws.
                ProfileMapping = new ProfileMapping();

                NumberErrorMessage = ManageData.FindResource("csvnumberparsingerrormessage");
                BooleanErrorMessage = ManageData.FindResource("csvbooleanparsingerrormessage");
                EnumErrorMessage = ManageData.FindResource("csvenumparsingerrormessage");
                DateErrorMessage = ManageData.FindResource("csvdateparsingerrormessage");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads every id first and writes afterwards, because the header row must already name
        /// every item-specific column that any loaded item uses. Ids that load as null are skipped
        /// silently.
        /// </summary>
        public static async Task WriteItems(List<string> itemIds, string filePath, RensatroCSVProfileType profile, ItemSourceCodeType itemSource = ItemSourceCodeType.Local)
        {
            // Passing false for append overwrites an existing file rather than adding to it. The
            // profile's encoding is used for the whole file.
            using (var writer = new StreamWriter(filePath, false, profile.GetEncoding()))
            {
                // The profile's culture sets CsvHelper's default formatting, while the explicit
                // delimiter overrides the separator the culture would give.
                var config = new CsvConfiguration(profile.GetCultureInfo()) { Delimiter = profile.Delimiter };

                using (var csv = new CsvWriter(writer, config))
                {
                    // AddConverter replaces the converter for a type on this writer only. Fields
                    // of these runtime types are then formatted from profile settings (culture,
                    // date format, list separator) rather than from CsvHelper's defaults.
                    csv.Context.TypeConverterCache.AddConverter(typeof(double), new DoubleConverter(profile.GetCultureInfo()));
                    csv.Context.TypeConverterCache.AddConverter(typeof(float), new FloatConverter(profile.GetCultureInfo()));
                    csv.Context.TypeConverterCache.AddConverter(typeof(DateTime), new DateTimeConverter(profile.DateFormat));
                    csv.Context.TypeConverterCache.AddConverter(typeof(List<string>), new StringListConverter(profile.ListSplitChar));
                    csv.Context.TypeConverterCache.AddConverter(typeof(List<BuyerPaymentMethodCodeType>), new PaymentMethodListConverter(profile.ListSplitChar));

                    // Items and item-specific names are both kept in first-seen order. Data rows
                    // follow the order of the ids, and the extra columns follow the order in which
                    // names first appear.
                    var items = new List<RensatroItemType>();
                    var specificHeaders = new List<string>();

                    foreach (var itemId in itemIds)
                    {
                        var item = await ItemService.GetItem(itemId, itemSource);

                        if (item != null)
                        {
                            items.Add(item);

                            // Item-specific columns exist only when the profile has a prefix. With
                            // an empty prefix, specificHeaders stays empty, so neither the header
                            // row nor WriteItemRecord gets extra fields.
                            if (!string.IsNullOrEmpty(profile.ItemSpecificPrefix))
                            {
                                // When ItemSpecifics is null, Count gives a null int?, and the
                                // comparison with null is false, so the loop body never runs for
                                // that item.
                                for (int j = 0; j < item.EbayItemType.ItemSpecifics?.Count; j++)
                                {
                                    var isName = item.EbayItemType.ItemSpecifics[j].Name;
                                    // Removes duplicate names across items. For example, items
                                    // holding [Brand, Color] and [Color, Size] give the columns
                                    // Brand, Color, Size.
                                    if (!specificHeaders.Contains(isName))
                                    {
                                        specificHeaders.Add(isName);
                                    }
                                }
                            }
                        }
                    }

                    // write headers
                    profile.Mapping.ForEach(x => csv.WriteField(x.CSVHeaderField));
                    // Each extra header is the prefix glued to the specific's name. For example,
                    // the prefix "Spec:" and the name "Color" give the header "Spec:Color".
                    specificHeaders.ForEach(x => csv.WriteField(profile.ItemSpecificPrefix + x));
                    // Ends the header row, so the first data row starts on its own line.
                    csv.NextRecord();

                    // write records
                    foreach (var item in items)
                    {
                        // Inventory profiles go through WriteInventoryRecord, which gets neither
                        // the profile nor the item-specific headers. The header row above is still
                        // built from the mapping and the prefix.
                        if (profile.ProfileType == CSVProfileTypeCodeType.Inventory)
                        {
                            WriteInventoryRecord(csv, item);
                        }
                        else
                        {
                            WriteItemRecord(csv, item, profile, specificHeaders);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronous variant for items already in memory. It produces the same file layout as the
        /// id-based overload, but gathers the item-specific names in a separate pass before any row
        /// is written.
        /// </summary>
        public static void WriteItems(List<RensatroItemType> items, string filePath, RensatroCSVProfileType profile)
        {
            using (var writer = new StreamWriter(filePath, false, profile.GetEncoding()))
            {
                var config = new CsvConfiguration(profile.GetCultureInfo()) { Delimiter = profile.Delimiter };

                using (var csv = new CsvWriter(writer, config))
                {
                    csv.Context.TypeConverterCache.AddConverter(typeof(double), new DoubleConverter(profile.GetCultureInfo()));
                    csv.Context.TypeConverterCache.AddConverter(typeof(float), new FloatConverter(profile.GetCultureInfo()));
                    csv.Context.TypeConverterCache.AddConverter(typeof(DateTime), new DateTimeConverter(profile.DateFormat));
                    csv.Context.TypeConverterCache.AddConverter(typeof(List<string>), new StringListConverter(profile.ListSplitChar));
                    csv.Context.TypeConverterCache.AddConverter(typeof(List<BuyerPaymentMethodCodeType>), new PaymentMethodListConverter(profile.ListSplitChar));

                    var specificHeaders = new List<string>();

                    // As in the id-based overload, names are collected only when a prefix is set.
                    // A null ItemSpecifics makes the loop condition false, so such an item adds
                    // nothing.
                    if (!string.IsNullOrEmpty(profile.ItemSpecificPrefix))
                    {
                        foreach (RensatroItemType item in items)
                        {
                            for (int j = 0; j < item.EbayItemType.ItemSpecifics?.Count; j++)
                            {
                                var isName = item.EbayItemType.ItemSpecifics[j].Name;
                                if (!specificHeaders.Contains(isName))
                                {
                                    specificHeaders.Add(isName);
                                }
                            }
                        }
                    }

                    // write headers
                    profile.Mapping.ForEach(x => csv.WriteField(x.CSVHeaderField));
                    specificHeaders.ForEach(x => csv.WriteField(profile.ItemSpecificPrefix + x));
                    csv.NextRecord();

                    // write records
                    foreach (RensatroItemType item in items)
                    {
                        // The profile type is checked for every item, but since it is the same for
                        // the whole file, every row in the file goes through the same writer.
                        if (profile.ProfileType == CSVProfileTypeCodeType.Inventory)
                        {
                            WriteInventoryRecord(csv, item);
                        }
                        else
                        {
                            WriteItemRecord(csv, item, profile, specificHeaders);
                        }
                    }
                }
            }
        }

        #region Order export

        /// <summary>
        /// Writes the given orders in the profile's encoding, culture, delimiter and date format:
        /// the profile's headers, then one row per purchased item of each order, the order's own
        /// values repeated on each. An order without items gets one row; ids whose order cannot
        /// be loaded are skipped.
        /// </summary>
        public static void WriteOrders(List<string> orderIds, string filePath, RensatroCSVProfileType profile)
        {
            using (var writer = new StreamWriter(filePath, false, profile.GetEncoding()))
            {
                var config = new CsvConfiguration(profile.GetCultureInfo()) { Delimiter = profile.Delimiter };

                using (var csv = new CsvWriter(writer, config))
                {
                    // Only double and DateTime get profile converters here. Other values, such as
                    // enums and booleans, use CsvHelper's defaults for the profile's culture.
                    csv.Context.TypeConverterCache.AddConverter(typeof(double), new DoubleConverter(profile.GetCultureInfo()));
                    csv.Context.TypeConverterCache.AddConverter(typeof(DateTime), new DateTimeConverter(profile.DateFormat));

                    // The header row comes straight from the mapping, with no extra columns, so
                    // each data row must write exactly one field per mapping entry to stay
                    // aligned.
                    profile.Mapping.ForEach(x => csv.WriteField(x.CSVHeaderField));
                    csv.NextRecord();

                    foreach (var orderId in orderIds)
                    {
                        // An id whose order cannot be found, or whose order has no eBay data,
                        // produces no row at all.
                        var order = OrderService.GetOrder(orderId);
                        if (order?.EbayOrder == null)
                        {
                            continue;
                        }

                        // A list holding one null stands in when the order has no purchased items,
                        // so the order still gets one row. Keys that depend on the purchased item
                        // then return null and write empty fields. An order with three items gives
                        // three rows, each repeating values such as OrderID and TotalValue.
                        var transactions = order.EbayOrder.TransactionArray?.Any() == true ? order.EbayOrder.TransactionArray : new List<TransactionType> { null };

                        foreach (var transaction in transactions)
                        {
                            // Fields are written in mapping order, so each field lands under its
                            // own header from the header row.
                            foreach (var mapping in profile.Mapping)
                            {
                                csv.WriteField(GetOrderValue(order, transaction, mapping.InternValueID));
                            }
                            csv.NextRecord();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The value behind an order key; transaction values come from the given purchased item,
        /// which is null for an order without items. The buyer's name is split at its last space
        /// into first and last name.
        /// </summary>
        private static object GetOrderValue(RensatroOrderType order, TransactionType transaction, string internValueID)
        {
            var ebay = order.EbayOrder;
            var address = ebay.ShippingAddress;
            // Uses the purchased item's shipping details when it has them, and the order's only
            // when they are null. A purchased item whose details exist but hold no tracking entry
            // gives null here and does not fall back to the order. Only the first tracking entry
            // is used.
            var tracking = (transaction?.ShippingDetails ?? ebay.ShippingDetails)?.ShipmentTrackingDetails?.FirstOrDefault();
            // The name is trimmed before splitting, so a leading or trailing space cannot produce
            // an empty first or last name.
            var name = address?.Name?.Trim();
            // Position of the last space, or -1 when the name is empty or has no space. For
            // example, "first middle last" splits at 12, giving the first name "first middle" and
            // the last name "last".
            var split = string.IsNullOrEmpty(name) ? -1 : name.LastIndexOf(' ');

            switch (internValueID)
            {
                // OrderID comes from the stored order rather than its eBay part. PrivateNotes
                // below is likewise stored data and not an eBay value.
                case "CSVOrderType.OrderID": return order.OrderID;
                case "CSVOrderType.PrivateNotes": return order.PrivateNotes;
                case "CSVOrderType.CreatedTime": return ebay.CreatedTime;
                // The amount and its currency are separate keys, so a profile must map Currency as
                // its own column if the file should name the currency.
                case "CSVOrderType.TotalValue": return ebay.Total?.Value;
                case "CSVOrderType.Currency": return ebay.Total?.CurrencyID;
                case "CSVOrderType.SubtotalValue": return ebay.Subtotal?.Value;
                case "CSVOrderType.QuantityPurchased": return transaction?.QuantityPurchased;
                // Paid is derived from whether a paid time is present, so it is never null and
                // writes true or false.
                case "CSVOrderType.Paid": return ebay.PaidTimeSpecified;
                // The paid time is written only when it is flagged as present. Otherwise the field
                // is empty rather than showing the property's unset value. ShippedTime below
                // follows the same rule.
                case "CSVOrderType.PaidTime": return ebay.PaidTimeSpecified ? (object)ebay.PaidTime : null;
                case "CSVOrderType.PaymentMethod": return ebay.CheckoutStatus?.PaymentMethod;
                case "CSVOrderType.Shipped": return ebay.ShippedTimeSpecified;
                case "CSVOrderType.ShippedTime": return ebay.ShippedTimeSpecified ? (object)ebay.ShippedTime : null;
                case "CSVOrderType.ShipmentTrackingNumber": return tracking?.ShipmentTrackingNumber;
                case "CSVOrderType.ShippingCarrier": return tracking?.ShippingCarrierUsed;
                // Counts purchased items and gives 0 when there are none, so every row of the same
                // order repeats the same count.
                case "CSVOrderType.ItemCount": return ebay.TransactionArray?.Count ?? 0;
                case "CSVOrderType.ItemID": return transaction?.Item?.ItemID;
                case "CSVOrderType.ItemTitle": return transaction?.Item?.Title;
                // A variation's SKU takes precedence. The listing's SKU is used only when the
                // purchased item has no variation SKU.
                case "CSVOrderType.SKU": return transaction?.Variation?.SKU ?? transaction?.Item?.SKU;
                // Computed by building a fresh row model for each call, so it is recalculated for
                // every row on which this key is mapped.
                case "CSVOrderType.HasProblem": return order.GetConvertedColumnType(new OrderRowType()).HasProblem;
                // Unlike the first and last name keys, this returns the address name untrimmed.
                case "CSVOrderType.BuyerName": return address?.Name;
                // With no space in the name, the whole trimmed name becomes the first name and the
                // last name below stays empty.
                case "CSVOrderType.BuyerFirstName": return split > 0 ? name.Substring(0, split) : name;
                case "CSVOrderType.BuyerLastName": return split > 0 ? name.Substring(split + 1) : null;
                case "CSVOrderType.Street": return address?.Street1;
                case "CSVOrderType.AddressAddition": return address?.Street2;
                case "CSVOrderType.CityName": return address?.CityName;
                case "CSVOrderType.StateOrProvince": return address?.StateOrProvince;
                case "CSVOrderType.CountryName": return address?.CountryName;
                case "CSVOrderType.Country": return address?.Country;
                case "CSVOrderType.PostalCode": return address?.PostalCode;
                case "CSVOrderType.Phone": return address?.Phone;
                // The email comes from the purchased item's buyer, so an order without items
                // writes an empty email.
                case "CSVOrderType.Email": return transaction?.Buyer?.Email;
                case "CSVOrderType.BuyerUserID": return ebay.BuyerUserID;
                case "CSVOrderType.BuyerCheckoutMessage": return ebay.BuyerCheckoutMessage;
                case "CSVOrderType.SLShipmentNumber": return order.Shipment?.ShipmentNumber;
                // A key that names no order value writes an empty field, which keeps the row
                // aligned with the header.
                default: return null;
            }
        }

        #endregion

        #region Record writer

        /// <summary>
        /// Writes one listing as a row: first one field per mapped column, in the profile's order,
        /// then one field per item-specific header, in the header row's order. A column whose key
        /// the listing does not hold stays empty.
        /// </summary>
        private static void WriteItemRecord(CsvWriter csv, RensatroItemType item, RensatroCSVProfileType profile, List<string> specificHeaders)
        {
            // One field per mapping entry, in the same order as the header row, so columns stay
            // aligned even when a value is null.
            foreach (var mapping in profile.Mapping)
            {
                csv.WriteField(GetItemValue(item, mapping.InternValueID, profile));
            }

            foreach (var header in specificHeaders)
            {
                // Only the first specific with a matching name is used. Its Value is a
                // List<string>, so the registered list converter joins it with the profile's list
                // separator.
                csv.WriteField(item.EbayItemType.ItemSpecifics?.FirstOrDefault(x => x.Name == header)?.Value);
            }

            csv.NextRecord();
        }

        /// <summary>
        /// The value behind a mapping key, typed so that the writer's converters format it with the
        /// profile's culture, date format and list separator. Null for a value the listing lacks.
        /// </summary>
        private static object GetItemValue(RensatroItemType item, string internValueID, RensatroCSVProfileType profile)
        {
            // Shortcuts for the nested parts used by many keys. Any of them may be null, which is
            // why every access below uses null-conditional operators.
            var ebay = item.EbayItemType;
            var shipping = ebay.ShippingDetails;
            var package = ebay.ShippingPackageDetails;
            var regulatory = ebay.Regulatory;

            switch (internValueID)
            {
                case "RensatroItemType.ItemStatus": return item.ItemStatus;
                case "RensatroItemType.Action": return item.Action;
                case "RensatroItemType.ItemID": return item.ItemID;
                case "RensatroItemType.PrivateNotes": return item.PrivateNotes;
                case "RensatroItemType.TemplateID": return item.TemplateID;
                case "RensatroItemType.Created": return item.Created;
                case "RensatroItemType.LastUpdate": return item.LastUpdate;
                case "RensatroItemType.EbayItemType.Site": return ebay.Site;
                // The listing stores its site by name, and the numeric id is looked up in eBay's
                // site details. The result is null when those details are not loaded or no site
                // name matches.
                case "RensatroItemType.EbayItemType.SiteID": return ManageData.EbayDetails?.SiteDetailsCollection?.FirstOrDefault(x => x.SiteName == ebay.Site)?.SiteID;
                case "RensatroItemType.EbayItemType.Currency": return ebay.Currency;
                case "RensatroItemType.EbayItemType.ListingType": return ebay.ListingType;
                case "RensatroItemType.EbayItemType.Country": return ebay.Country;
                case "RensatroItemType.EbayItemType.Title": return ebay.Title;
                case "RensatroItemType.EbayItemType.SubTitle": return ebay.SubTitle;
                case "RensatroItemType.EbayItemType.ConditionID": return ebay.ConditionID;
                case "RensatroItemType.EbayItemType.ConditionDescription": return ebay.ConditionDescription;
                case "RensatroItemType.EbayItemType.SKU": return ebay.SKU;
                case "RensatroItemType.EbayItemType.PrimaryCategory.CategoryID": return ebay.PrimaryCategory?.CategoryID;
                case "RensatroItemType.EbayItemType.SecondaryCategory.CategoryID": return ebay.SecondaryCategory?.CategoryID;
                case "RensatroItemType.EbayItemType.Storefront.StoreCategoryID": return ebay.Storefront?.StoreCategoryID;
                case "RensatroItemType.EbayItemType.Storefront.StoreCategory2ID": return ebay.Storefront?.StoreCategory2ID;
                case "RensatroItemType.EbayItemType.Quantity": return ebay.Quantity;
                case "RensatroItemType.EbayItemType.LotSize": return ebay.LotSize;
                case "RensatroItemType.EbayItemType.StartPrice.Value": return ebay.StartPrice?.Value;
                case "RensatroItemType.EbayItemType.BuyItNowPrice.Value": return ebay.BuyItNowPrice?.Value;
                case "RensatroItemType.EbayItemType.ReservePrice.Value": return ebay.ReservePrice?.Value;
                case "RensatroItemType.EbayItemType.DiscountPriceInfo.OriginalRetailPrice.Value": return ebay.DiscountPriceInfo?.OriginalRetailPrice?.Value;
                case "RensatroItemType.EbayItemType.ListingDetails.BestOfferAutoAcceptPrice.Value": return ebay.ListingDetails?.BestOfferAutoAcceptPrice?.Value;
                case "RensatroItemType.EbayItemType.ListingDetails.MinimumBestOfferPrice.Value": return ebay.ListingDetails?.MinimumBestOfferPrice?.Value;
                case "RensatroItemType.EbayItemType.ListingDuration": return ebay.ListingDuration;
                case "RensatroItemType.EbayItemType.Description": return ebay.Description;
                case "RensatroItemType.EbayItemType.PostalCode": return ebay.PostalCode;
                // The percentage is written only when it is flagged as specified, so an unset VAT
                // leaves the field empty instead of writing 0.
                case "RensatroItemType.EbayItemType.VATDetails.VATPercent": return ebay.VATDetails?.VATPercentSpecified == true ? (object)ebay.VATDetails.VATPercent : null;
                case "RensatroItemType.EbayItemType.Location": return ebay.Location;
                case "RensatroItemType.EbayItemType.PayPalEmailAddress": return ebay.PayPalEmailAddress;
                case "RensatroItemType.EbayItemType.DispatchTimeMax": return ebay.DispatchTimeMax;
                case "RensatroItemType.EbayItemType.eBayPlus": return ebay.eBayPlus;
                case "RensatroItemType.EbayItemType.BestOfferDetails.BestOfferEnabled": return ebay.BestOfferDetails?.BestOfferEnabled;
                case "RensatroItemType.EbayItemType.ItemCompatibilityList.Compatibility":
                    // Written in the form the compatibility converter reads back: "KType note",
                    // one entry per compatibility row, joined by the list separator.
                    var compatibility = ebay.ItemCompatibilityList?.Compatibility;
                    if (compatibility == null || !compatibility.Any())
                    {
                        return null;
                    }
                    // For example, one row with KType value 12345 and note "front" plus one row
                    // with value 678 and no note give "12345 front", then the list separator, then
                    // "678".
                    return string.Join(profile.ListSplitChar, compatibility.Select(x =>
                    {
                        // Takes the first value of the first entry named "KType". When there is
                        // none, kType is null: the entry becomes empty, or becomes the note
                        // preceded by a space.
                        var kType = x.NameValueList?.FirstOrDefault(n => n.Name == "KType")?.Value?.FirstOrDefault();
                        return string.IsNullOrEmpty(x.CompatibilityNotes) ? kType : $"{kType} {x.CompatibilityNotes}";
                    }));
                case "RensatroItemType.EbayItemType.AutoPay": return ebay.AutoPay;
                // PrivateListing and ScheduleTime are written only when their Specified flag is
                // set, matching the VAT case above.
                case "RensatroItemType.EbayItemType.PrivateListing": return ebay.PrivateListingSpecified ? (object)ebay.PrivateListing : null;
                case "RensatroItemType.EbayItemType.ScheduleTime": return ebay.ScheduleTimeSpecified ? (object)ebay.ScheduleTime : null;
                // The whole picture list goes out as one field, which the List<string> converter
                // joins with the profile's list separator.
                case "RensatroItemType.EbayItemType.PictureDetails.PictureURL": return ebay.PictureDetails?.PictureURL;
                case "RensatroItemType.EbayItemType.ProductListingDetails.EAN": return ebay.ProductListingDetails?.EAN;
                case "RensatroItemType.EbayItemType.ProductListingDetails.UPC": return ebay.ProductListingDetails?.UPC;
                case "RensatroItemType.EbayItemType.ProductListingDetails.ISBN": return ebay.ProductListingDetails?.ISBN;
                case "RensatroItemType.EbayItemType.PaymentMethods": return ebay.PaymentMethods;
                // Each payment flag column asks whether the list holds one method. It is never
                // null, and writes false when the listing has no payment methods.
                case "RensatroItemType.EbayItemType.PaymentMethods.PayPal": return ebay.PaymentMethods?.Contains(BuyerPaymentMethodCodeType.PayPal) == true;
                case "RensatroItemType.EbayItemType.PaymentMethods.CCAccepted": return ebay.PaymentMethods?.Contains(BuyerPaymentMethodCodeType.CCAccepted) == true;
                case "RensatroItemType.EbayItemType.PaymentMethods.VisaMC": return ebay.PaymentMethods?.Contains(BuyerPaymentMethodCodeType.VisaMC) == true;
                case "RensatroItemType.EbayItemType.PaymentMethods.COD": return ebay.PaymentMethods?.Contains(BuyerPaymentMethodCodeType.COD) == true;
                case "RensatroItemType.EbayItemType.PaymentMethods.CashOnPickup": return ebay.PaymentMethods?.Contains(BuyerPaymentMethodCodeType.CashOnPickup) == true;
                case "RensatroItemType.EbayItemType.PaymentMethods.MoneyXferAccepted": return ebay.PaymentMethods?.Contains(BuyerPaymentMethodCodeType.MoneyXferAccepted) == true;
                case "RensatroItemType.EbayItemType.ShippingDetails.PaymentInstructions": return shipping?.PaymentInstructions;
                case "RensatroItemType.EbayItemType.ShipToLocations": return ebay.ShipToLocations;
                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingType": return shipping?.ShippingType;
                case "RensatroItemType.EbayItemType.ShippingDetails.RateTableDetails.DomesticRateTable": return shipping?.RateTableDetails?.DomesticRateTable;
                case "RensatroItemType.EbayItemType.ShippingDetails.RateTableDetails.InternationalRateTable": return shipping?.RateTableDetails?.InternationalRateTable;
                case "RensatroItemType.EbayItemType.ShippingDetails.ShippingDiscountProfileID": return shipping?.ShippingDiscountProfileID;
                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingDiscountProfileID": return shipping?.InternationalShippingDiscountProfileID;
                case "RensatroItemType.EbayItemType.ShippingDetails.PromotionalShippingDiscount": return shipping?.PromotionalShippingDiscount;
                case "RensatroItemType.EbayItemType.ShippingDetails.InternationalPromotionalShippingDiscount": return shipping?.InternationalPromotionalShippingDiscount;
                case "RensatroItemType.EbayItemType.ShippingDetails.ExcludeShipToLocation": return shipping?.ExcludeShipToLocation;
                case "RensatroItemType.EbayItemType.ShippingDetails.GlobalShipping": return shipping?.GlobalShipping;
                case "RensatroItemType.EbayItemType.ReturnPolicy.ReturnsAcceptedOption": return ebay.ReturnPolicy?.ReturnsAcceptedOption;
                case "RensatroItemType.EbayItemType.ReturnPolicy.ReturnsWithinOption": return ebay.ReturnPolicy?.ReturnsWithinOption;
                case "RensatroItemType.EbayItemType.ReturnPolicy.RefundOption": return ebay.ReturnPolicy?.RefundOption;
                case "RensatroItemType.EbayItemType.ReturnPolicy.ShippingCostPaidByOption": return ebay.ReturnPolicy?.ShippingCostPaidByOption;
                case "RensatroItemType.EbayItemType.ReturnPolicy.Description": return ebay.ReturnPolicy?.Description;
                case "RensatroItemType.EbayItemType.ReturnPolicy.InternationalReturnsAcceptedOption": return ebay.ReturnPolicy?.InternationalReturnsAcceptedOption;
                case "RensatroItemType.EbayItemType.ReturnPolicy.InternationalReturnsWithinOption": return ebay.ReturnPolicy?.InternationalReturnsWithinOption;
                case "RensatroItemType.EbayItemType.ReturnPolicy.InternationalRefundOption": return ebay.ReturnPolicy?.InternationalRefundOption;
                case "RensatroItemType.EbayItemType.ReturnPolicy.InternationalShippingCostPaidByOption": return ebay.ReturnPolicy?.InternationalShippingCostPaidByOption;
                case "RensatroItemType.EbayItemType.SellerProfiles.SellerShippingProfile.ShippingProfileID": return ebay.SellerProfiles?.SellerShippingProfile?.ShippingProfileID;
                case "RensatroItemType.EbayItemType.SellerProfiles.SellerShippingProfile.ShippingProfileName": return ebay.SellerProfiles?.SellerShippingProfile?.ShippingProfileName;
                case "RensatroItemType.EbayItemType.SellerProfiles.SellerPaymentProfile.PaymentProfileID": return ebay.SellerProfiles?.SellerPaymentProfile?.PaymentProfileID;
                case "RensatroItemType.EbayItemType.SellerProfiles.SellerPaymentProfile.PaymentProfileName": return ebay.SellerProfiles?.SellerPaymentProfile?.PaymentProfileName;
                case "RensatroItemType.EbayItemType.SellerProfiles.SellerReturnProfile.ReturnProfileID": return ebay.SellerProfiles?.SellerReturnProfile?.ReturnProfileID;
                case "RensatroItemType.EbayItemType.SellerProfiles.SellerReturnProfile.ReturnProfileName": return ebay.SellerProfiles?.SellerReturnProfile?.ReturnProfileName;
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.WeightMajor.Value": return package?.WeightMajor?.Value;
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.WeightMinor.Value": return package?.WeightMinor?.Value;
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.PackageDepth.Value": return package?.PackageDepth?.Value;
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.PackageLength.Value": return package?.PackageLength?.Value;
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.PackageWidth.Value": return package?.PackageWidth?.Value;
                // The key says PackageType, but the value read is the package details'
                // ShippingPackage property.
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.PackageType": return package?.ShippingPackage;
                case "RensatroItemType.EbayItemType.ShippingPackageDetails.ShippingIrregular": return package?.ShippingIrregular;
                case "RensatroItemType.EbayItemType.Regulatory.Hazmat.SignalWord": return regulatory?.Hazmat?.SignalWord;
                // Pictograms and statements are held in wrapper objects, and the inner list is
                // what gets written.
                case "RensatroItemType.EbayItemType.Regulatory.Hazmat.Pictograms": return regulatory?.Hazmat?.Pictograms?.Pictogram;
                case "RensatroItemType.EbayItemType.Regulatory.Hazmat.Statements": return regulatory?.Hazmat?.Statements?.Statement;
                case "RensatroItemType.EbayItemType.Regulatory.Hazmat.Component": return regulatory?.Hazmat?.Component;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.CompanyName": return regulatory?.Manufacturer?.CompanyName;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Street1": return regulatory?.Manufacturer?.Street1;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Street2": return regulatory?.Manufacturer?.Street2;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Country": return regulatory?.Manufacturer?.Country;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.PostalCode": return regulatory?.Manufacturer?.PostalCode;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.CityName": return regulatory?.Manufacturer?.CityName;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.StateOrProvince": return regulatory?.Manufacturer?.StateOrProvince;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Email": return regulatory?.Manufacturer?.Email;
                case "RensatroItemType.EbayItemType.Regulatory.Manufacturer.Phone": return regulatory?.Manufacturer?.Phone;
                case "RensatroItemType.EbayItemType.Regulatory.EnergyEfficiencyLabel.ImageUrl": return regulatory?.EnergyEfficiencyLabel?.ImageUrl;
                case "RensatroItemType.EbayItemType.Regulatory.EnergyEfficiencyLabel.ProductInformationsheet": return regulatory?.EnergyEfficiencyLabel?.ProductInformationsheet;
            }

            // Indexed keys: single pictures and the four domestic and international shipping
            // slots, e.g. "...PictureURL[2]" or "...ShippingServiceOptions.[1].Cost".
            if (internValueID.StartsWith("RensatroItemType.EbayItemType.PictureDetails.PictureURL["))
            {
                // Indexes are zero-based, so "PictureURL[2]" gives the third picture. An index
                // past the end gives null, which writes an empty field.
                return ebay.PictureDetails?.PictureURL?.ElementAtOrDefault(GetKeyIndex(internValueID));
            }

            if (internValueID.StartsWith("RensatroItemType.EbayItemType.ShippingDetails.ShippingServiceOptions.["))
            {
                // The slot index selects a domestic option, and GetShippingOptionValue then picks
                // the field named by the key's last segment.
                return GetShippingOptionValue(shipping?.ShippingServiceOptions?.ElementAtOrDefault(GetKeyIndex(internValueID)), internValueID);
            }

            if (internValueID.StartsWith("RensatroItemType.EbayItemType.ShippingDetails.InternationalShippingServiceOptions.["))
            {
                // Same as the domestic case, but read from the international option list.
                return GetShippingOptionValue(shipping?.InternationalShippingServiceOption?.ElementAtOrDefault(GetKeyIndex(internValueID)), internValueID);
            }

            // An unknown key writes an empty field.
            return null;
        }

        /// <summary>
        /// Returns the number between the first '[' and the first ']'. For
        /// "...ShippingServiceOptions.[1].Cost", start is just past '[', the length is 1, and the
        /// result is 1. The key must hold a number in brackets, otherwise Substring or int.Parse
        /// throws.
        /// </summary>
        private static int GetKeyIndex(string internValueID)
        {
            var start = internValueID.IndexOf('[') + 1;
            return int.Parse(internValueID.Substring(start, internValueID.IndexOf(']') - start));
        }

        /// <summary>
        /// Chooses the field by the text after the key's last '.'. For example, "...[0].Cost" gives
        /// the first option's cost amount.
        /// </summary>
        private static object GetShippingOptionValue(ShippingServiceOptionsType option, string internValueID)
        {
            if (option == null)
            {
                // A slot past the end of the option list, or a missing list, gives an empty field.
                return null;
            }

            return internValueID.Substring(internValueID.LastIndexOf('.') + 1) switch
            {
                "Service" => option.ShippingService,
                "Cost" => option.ShippingServiceCost?.Value,
                "AdditionalCost" => option.ShippingServiceAdditionalCost?.Value,
                "Locations" => option.ShipToLocation,
                _ => null
            };
        }

        #endregion

        #region Field parsers

        /// <summary>
        /// Reads a number in the profile's culture, e.g. "3,5" as 3.5 with a comma profile. Text
        /// that is no number of type T gives a warning naming the column and the default of T.
        /// </summary>
        private static T GetNumberField<T>(string value, string displayName, List<string> warnings, RensatroCSVProfileType profile)
        {
            // Unwraps a nullable type, because Convert.ChangeType cannot target Nullable<T>. For T
            // = double?, the conversion targets double and the result is boxed back as double?.
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            try
            {
                // Trims before converting. With a culture that uses a comma for decimals, " 3,5 "
                // gives 3.5, while "abc" throws a FormatException that the catch below turns into
                // a warning.
                return (T)Convert.ChangeType(value.Trim(), type, profile.GetCultureInfo());
            }
            catch (Exception)
            {
                warnings.Add($"{displayName}: {NumberErrorMessage} ({value})");
                // default(T) is null for a nullable T, so the import leaves the value unset. For a
                // non-nullable numeric T it would be 0.
                return default;
            }
        }

        /// <summary>
        /// Reads a date in the profile's date format, the form the export writes; any other date
        /// the profile's culture understands is taken too. Anything else gives a warning and null.
        /// </summary>
        private static DateTime? GetDateTimeField(string value, string displayName, List<string> warnings, RensatroCSVProfileType profile)
        {
            // The exact parse uses the invariant culture, so the format's literal separators must
            // match exactly. Culture-specific names are read in invariant form. An empty format
            // skips this step.
            if (!string.IsNullOrEmpty(profile.DateFormat) && DateTime.TryParseExact(value.Trim(), profile.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime exact))
            {
                return exact;
            }

            // Second attempt with the profile's culture, which accepts the looser forms that
            // culture understands.
            if (DateTime.TryParse(value.Trim(), profile.GetCultureInfo(), DateTimeStyles.None, out DateTime result))
            {
                return result;
            }

            warnings.Add($"{displayName}: {DateErrorMessage} ({value})");
            return null;
        }

        /// <summary>
        /// Reads an enum value by name, ignoring case. T is a nullable enum; a name the enum does
        /// not hold gives a warning and null.
        /// </summary>
        private static T GetEnumField<T>(string value, string displayName, List<string> warnings)
        {
            // Enum.TryParse needs the non-nullable enum type, so a T such as ItemStatusCodeType?
            // is unwrapped first.
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            // TryParse also accepts digit strings and comma-joined names. IsDefined rejects a
            // number such as "99" that names no member, and rejects any combination of names, so
            // both give a warning.
            if (Enum.TryParse(type, value.Trim(), true, out object result) && Enum.IsDefined(type, result))
            {
                // The boxed enum unboxes directly into the nullable enum T.
                return (T)result;
            }

            warnings.Add($"{displayName}: {EnumErrorMessage} ({value})");
            // For the nullable enum T this is null, so the value is left unset on import.
            return default;
        }

        /// <summary>
        /// Reads "true"/"false" in any case, or "1"/"0". Anything else gives a warning and null.
        /// </summary>
        private static bool? GetBooleanField(string value, string displayName, List<string> warnings)
        {
            var text = value.Trim();

            // bool.TryParse ignores case and surrounding whitespace, so "TRUE" and "false" are
            // both accepted.
            if (bool.TryParse(text, out bool result))
            {
                return result;
            }

            // Digits are checked only after the word forms fail. Any other text, such as "yes" or
            // "2", reaches the warning below.
            if (text == "1" || text == "0")
            {
                return text == "1";
            }

            warnings.Add($"{displayName}: {BooleanErrorMessage} ({value})");
            return null;
        }

        /// <summary>
        /// Free text as the listing takes it: Windows line breaks become "\n" and whitespace around
        /// the text is removed. Whitespace alone gives null.
        /// </summary>
        private static string GetCleanedStringField(string value, RensatroCSVProfileType profile)
        {
            // Line breaks are replaced before trimming, so a trailing "\r\n" is removed along with
            // the other whitespace. For example, " a\r\nb " gives "a\nb".
            var text = value.Replace("\r\n", "\n").Trim();
            return string.IsNullOrEmpty(text) ? null : text;
        }

        #endregion

        #region Item specifics

        /// <summary>
        /// eBay takes at most 30 values of at most 65 characters per item specific. The values
        /// are joined with ", " into as few values as fit in 65 characters; a value that alone is
        /// longer stays as it is. Every 30 joined values give one entry: the first keeps the name,
        /// the next ones get " 2", " 3", ... appended.
        /// </summary>
        public static IEnumerable<NameValueListType> CombineItemSpecifics(string name, List<string> values)
        {
            // These two limits decide both how values are joined and how many joined values share
            // one name.
            const int maxValues = 30;
            const int maxLength = 65;

            var combined = new List<string>();
            string current = null;

            // Null and empty values are dropped before joining, so they neither add separators nor
            // start a new group.
            foreach (var value in values.Where(x => !string.IsNullOrEmpty(x)))
            {
                if (current == null)
                {
                    current = value;
                }
                else if (current.Length + 2 + value.Length <= maxLength)
                {
                    current += ", " + value;
                }
                else
                {
                    // The full group is stored and the value that did not fit starts the next one.
                    // A single value longer than 65 characters becomes its own group unchanged.
                    combined.Add(current);
                    current = value;
                }
            }

            // Stores the last open group. If every value was empty, current is still null and no
            // group is added.
            if (current != null)
            {
                combined.Add(current);
            }

            // Steps through the groups in blocks of 30. With 31 groups, i = 0 and i = 1 run and i
            // = 2 stops because 60 is not less than 31, which gives "name" with 30 values and
            // "name 2" with 1. With no groups, nothing is yielded. As an iterator, the method body
            // runs only when the result is enumerated.
            for (int i = 0; i * maxValues < combined.Count; i++)
            {
                yield return new NameValueListType
                {
                    Name = i == 0 ? name : $"{name} {i + 1}",
                    Value = combined.Skip(i * maxValues).Take(maxValues).ToList()
                };
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Stores one read row in the local item store. A row whose ItemID names a local item
        /// updates that item; any other row becomes a new item. Only the values the row holds are
        /// set, so unmapped or empty columns keep the item's values. A row whose status or action
        /// could not be read is not stored and is marked as an error.
        /// </summary>
        private static void HandleItemImport(CSVItemType csvItem)
        {
            // Error is the value a row carries when its status or action could not be read. Such a
            // row is rejected before any store lookup.
            if (csvItem.ItemStatus == ItemStatusCodeType.Error || csvItem.Action == ItemActionCodeType.Error)
            {
                csvItem.SetProcessStatus($"ItemStatus / Action: {EnumErrorMessage}", ProcessStatusCodeType.Error);
                return;
            }

            // The id is looked up only in the local store, so an id not stored locally creates a
            // new local item below.
            RensatroItemType item = string.IsNullOrEmpty(csvItem.ItemID) ? null : ItemService.GetLocalItem(csvItem.ItemID);

            if (item == null)
            {
                // A row whose id names no local item becomes a new item under that id, or under a
                // new id when the row has none.
                item = new RensatroItemType(new ItemType { ItemID = csvItem.ItemID });
                // Assigns a generated id only when the new item's id is null.
                item.ItemID ??= ManageData.GenerateUniqueID();
            }

            // Status and action are always taken from the row. Every other value is set only when
            // the row holds it.
            item.ItemStatus = csvItem.ItemStatus;
            item.Action = csvItem.Action;
            SetItemValues(item, csvItem);

            // When storing fails, the row gets a generic error that replaces any reading warnings.
            if (!ItemService.SetItem(item))
            {
                csvItem.SetProcessStatus(ManageData.FindResource("somethingwentwrong"), ProcessStatusCodeType.Error);
            }
            else if (csvItem.ProcessStatus != ProcessStatusCodeType.Warning)
            {
                // Warnings from reading stay on the row; they tell which values were left out.
                csvItem.SetProcessStatus(null, ProcessStatusCodeType.Success);
            }
        }

        /// <summary>
        /// Copies every value the row holds onto the listing, creating the nested parts the value
        /// needs. Prices take the listing's currency.
        /// </summary>
        private static void SetItemValues(RensatroItemType item, CSVItemType csv)
        {
            var ebay = item.EbayItemType;

            // A null value means the column is unmapped, empty, or could not be read, because the
            // parsers return null after a warning. In every one of these cases the item keeps its
            // current value.
            if (csv.PrivateNotes != null) item.PrivateNotes = csv.PrivateNotes;
            if (csv.TemplateID != null) item.TemplateID = csv.TemplateID.Value;
            if (csv.Created != null) item.Created = csv.Created.Value;

            // When both columns are present, the site name is used and the SiteID column is
            // ignored.
            if (csv.Site != null)
            {
                ebay.Site = csv.Site.Value;
            }
            else if (csv.SiteID != null)
            {
                // The listing holds the site by name; the number is looked up in eBay's site list.
                var site = ManageData.EbayDetails?.SiteDetailsCollection?.FirstOrDefault(x => x.SiteID == csv.SiteID.Value);
                // A site id that matches no known site, or a call made before the site details are
                // loaded, leaves the site unchanged.
                if (site != null) ebay.Site = site.SiteName;
            }

            // The currency is set before any price, because GetAmount reads the listing's currency
            // at call time. A currency in the same row therefore applies to all prices, including
            // the shipping costs set later.
            if (csv.Currency != null) ebay.Currency = csv.Currency.Value;
            if (csv.ListingType != null) ebay.ListingType = csv.ListingType.Value;
            if (csv.Country != null) ebay.Country = csv.Country.Value;
            if (csv.Title != null) ebay.Title = csv.Title;
            if (csv.SubTitle != null) ebay.SubTitle = csv.SubTitle;
            if (csv.ConditionID != null) ebay.ConditionID = csv.ConditionID.Value;
            if (csv.ConditionDescription != null) ebay.ConditionDescription = csv.ConditionDescription;
            if (csv.SKU != null) ebay.SKU = csv.SKU;
            // The ??= creates a nested object only when it is missing, so an existing object keeps
            // the fields this row does not set.
            if (csv.PrimaryCategoryID != null) (ebay.PrimaryCategory ??= new CategoryType()).CategoryID = csv.PrimaryCategoryID;
            if (csv.SecondaryCategoryID != null) (ebay.SecondaryCategory ??= new CategoryType()).CategoryID = csv.SecondaryCategoryID;
            if (csv.StoreCategoryID != null) (ebay.Storefront ??= new StorefrontType()).StoreCategoryID = csv.StoreCategoryID.Value;
            if (csv.StoreCategory2ID != null) (ebay.Storefront ??= new StorefrontType()).StoreCategory2ID = csv.StoreCategory2ID.Value;
            if (csv.Quantity != null) ebay.Quantity = csv.Quantity.Value;
            if (csv.LotSize != null) ebay.LotSize = csv.LotSize.Value;
            if (csv.StartPrice != null) ebay.StartPrice = GetAmount(csv.StartPrice.Value, ebay);
            if (csv.BuyItNowPrice != null) ebay.BuyItNowPrice = GetAmount(csv.BuyItNowPrice.Value, ebay);
            if (csv.ReservePrice != null) ebay.ReservePrice = GetAmount(csv.ReservePrice.Value, ebay);
            if (csv.OriginalRetailPrice != null) (ebay.DiscountPriceInfo ??= new DiscountPriceInfoType()).OriginalRetailPrice = GetAmount(csv.OriginalRetailPrice.Value, ebay);
            if (csv.BestOfferAutoAcceptPrice != null) (ebay.ListingDetails ??= new ListingDetailsType()).BestOfferAutoAcceptPrice = GetAmount(csv.BestOfferAutoAcceptPrice.Value, ebay);
            if (csv.MinimumBestOfferPrice != null) (ebay.ListingDetails ??= new ListingDetailsType()).MinimumBestOfferPrice = GetAmount(csv.MinimumBestOfferPrice.Value, ebay);
            if (csv.ListingDuration != null) ebay.ListingDuration = csv.ListingDuration;
            if (csv.Description != null) ebay.Description = csv.Description;
            if (csv.PostalCode != null) ebay.PostalCode = csv.PostalCode;
            if (csv.VATPercent != null) (ebay.VATDetails ??= new VATDetailsType()).VATPercent = csv.VATPercent.Value;
            if (csv.Location != null) ebay.Location = csv.Location;
            if (csv.PayPalEmailAddress != null) ebay.PayPalEmailAddress = csv.PayPalEmailAddress;
            if (csv.DispatchTimeMax != null) ebay.DispatchTimeMax = csv.DispatchTimeMax.Value;
            if (csv.EbayPlus != null) ebay.eBayPlus = csv.EbayPlus.Value;
            if (csv.BestOfferEnabled != null) (ebay.BestOfferDetails ??= new BestOfferDetailsType()).BestOfferEnabled = csv.BestOfferEnabled.Value;
            // List values replace the whole stored list and only when non-empty, so an empty list
            // keeps the current compatibilities. Pictures, payment methods and item specifics
            // below follow the same rule.
            if (csv.KTypes?.Any() == true) (ebay.ItemCompatibilityList ??= new ItemCompatibilityListType()).Compatibility = csv.KTypes;
            if (csv.AutoPay != null) ebay.AutoPay = csv.AutoPay.Value;
            if (csv.PrivateListing != null) ebay.PrivateListing = csv.PrivateListing.Value;
            if (csv.ScheduleTime != null) ebay.ScheduleTime = csv.ScheduleTime.Value;
            if (csv.PictureURL?.Any() == true) (ebay.PictureDetails ??= new PictureDetailsType()).PictureURL = csv.PictureURL;
            if (csv.EAN != null) (ebay.ProductListingDetails ??= new ProductListingDetailsType()).EAN = csv.EAN;
            if (csv.UPC != null) (ebay.ProductListingDetails ??= new ProductListingDetailsType()).UPC = csv.UPC;
            if (csv.ISBN != null) (ebay.ProductListingDetails ??= new ProductListingDetailsType()).ISBN = csv.ISBN;
            if (csv.PaymentMethods?.Any() == true) ebay.PaymentMethods = csv.PaymentMethods;
            if (csv.ShipToLocations != null) ebay.ShipToLocations = csv.ShipToLocations;
            if (csv.ItemSpecifics?.Any() == true) ebay.ItemSpecifics = csv.ItemSpecifics;

            // These run after the currency is set, so the shipping costs they create carry the
            // row's currency.
            SetShippingValues(ebay, csv);
            SetReturnValues(ebay, csv);
            SetPackageAndRegulatoryValues(ebay, csv);
        }

        private static void SetShippingValues(ItemType ebay, CSVItemType csv)
        {
            // Creates the shipping details only on the first value that needs them, so a row
            // without shipping values leaves ShippingDetails null.
            ShippingDetailsType Shipping() => ebay.ShippingDetails ??= new ShippingDetailsType();

            if (csv.PaymentInstructions != null) Shipping().PaymentInstructions = csv.PaymentInstructions;
            if (csv.ShippingType != null) Shipping().ShippingType = csv.ShippingType.Value;
            if (csv.DomesticRateTable != null) (Shipping().RateTableDetails ??= new RateTableDetailsType()).DomesticRateTable = csv.DomesticRateTable;
            if (csv.InternationalRateTable != null) (Shipping().RateTableDetails ??= new RateTableDetailsType()).InternationalRateTable = csv.InternationalRateTable;
            if (csv.ShippingDiscountProfileID != null) Shipping().ShippingDiscountProfileID = csv.ShippingDiscountProfileID;
            if (csv.InternationalShippingDiscountProfileID != null) Shipping().InternationalShippingDiscountProfileID = csv.InternationalShippingDiscountProfileID;
            if (csv.PromotionalShippingDiscount != null) Shipping().PromotionalShippingDiscount = csv.PromotionalShippingDiscount.Value;
            if (csv.InternationalPromotionalShippingDiscount != null) Shipping().InternationalPromotionalShippingDiscount = csv.InternationalPromotionalShippingDiscount.Value;
            if (csv.ExcludeShipToLocation != null) Shipping().ExcludeShipToLocation = csv.ExcludeShipToLocation;
            if (csv.GlobalShipping != null) Shipping().GlobalShipping = csv.GlobalShipping.Value;

            // Slot n of the row maps to list index n - 1, through the loop index used below.
            var domestic = new[]
            {
                (csv.ShippingServiceOption1, csv.ShippingServiceCost1, csv.ShippingServiceAdditionalCost1),
                (csv.ShippingServiceOption2, csv.ShippingServiceCost2, csv.ShippingServiceAdditionalCost2),
                (csv.ShippingServiceOption3, csv.ShippingServiceCost3, csv.ShippingServiceAdditionalCost3),
                (csv.ShippingServiceOption4, csv.ShippingServiceCost4, csv.ShippingServiceAdditionalCost4)
            };
            for (int i = 0; i < domestic.Length; i++)
            {
                var (service, cost, additionalCost) = domestic[i];
                // A slot with no values is skipped, so an existing option in that slot keeps its
                // values, and the option list is not created or padded for it.
                if (service == null && cost == null && additionalCost == null) continue;
                // For example, if only slot 3 is filled and the item has no options, the list gets
                // two empty options with priorities 1 and 2, then slot 3 with priority 3 receives
                // the values.
                SetShippingOption(GetShippingOption(Shipping().ShippingServiceOptions ??= new List<ShippingServiceOptionsType>(), i), service, cost, additionalCost, null, ebay);
            }

            var international = new[]
            {
                (csv.IntlShippingServiceOption1, csv.IntlShippingServiceCost1, csv.IntlShippingServiceAdditionalCost1, csv.IntlShippingServiceLocations1),
                (csv.IntlShippingServiceOption2, csv.IntlShippingServiceCost2, csv.IntlShippingServiceAdditionalCost2, csv.IntlShippingServiceLocations2),
                (csv.IntlShippingServiceOption3, csv.IntlShippingServiceCost3, csv.IntlShippingServiceAdditionalCost3, csv.IntlShippingServiceLocations3),
                (csv.IntlShippingServiceOption4, csv.IntlShippingServiceCost4, csv.IntlShippingServiceAdditionalCost4, csv.IntlShippingServiceLocations4)
            };
            for (int i = 0; i < international.Length; i++)
            {
                var (service, cost, additionalCost, locations) = international[i];
                // The international slots also count locations, so a slot that holds only
                // locations is still applied.
                if (service == null && cost == null && additionalCost == null && locations == null) continue;
                SetShippingOption(GetShippingOption(Shipping().InternationalShippingServiceOption ??= new List<ShippingServiceOptionsType>(), i), service, cost, additionalCost, locations, ebay);
            }
        }

        /// <summary>
        /// The option in the given slot; missing slots before it are filled with empty options, so
        /// the slot number stays the option's priority.
        /// </summary>
        private static ShippingServiceOptionsType GetShippingOption(List<ShippingServiceOptionsType> options, int index)
        {
            // Each padded option gets the priority Count + 1, computed before the Add, so
            // priorities stay 1-based and match list positions. Options that already exist keep
            // their own priority.
            while (options.Count <= index)
            {
                options.Add(new ShippingServiceOptionsType { ShippingServicePriority = options.Count + 1 });
            }

            return options[index];
        }

        /// <summary>
        /// Only the values given replace the option's values. Locations are always null for
        /// domestic options, which leaves their ShipToLocation untouched.
        /// </summary>
        private static void SetShippingOption(ShippingServiceOptionsType option, string service, double? cost, double? additionalCost, List<string> locations, ItemType ebay)
        {
            if (service != null) option.ShippingService = service;
            if (cost != null) option.ShippingServiceCost = GetAmount(cost.Value, ebay);
            if (additionalCost != null) option.ShippingServiceAdditionalCost = GetAmount(additionalCost.Value, ebay);
            if (locations != null) option.ShipToLocation = locations;
        }

        private static void SetReturnValues(ItemType ebay, CSVItemType csv)
        {
            // Lazy creators, as in the shipping method, so a return policy or seller profile
            // object exists only when the row sets one of its values.
            ReturnPolicyType Returns() => ebay.ReturnPolicy ??= new ReturnPolicyType();
            SellerProfilesType Profiles() => ebay.SellerProfiles ??= new SellerProfilesType();

            if (csv.ReturnsAcceptedOption != null) Returns().ReturnsAcceptedOption = csv.ReturnsAcceptedOption;
            if (csv.ReturnsWithinOption != null) Returns().ReturnsWithinOption = csv.ReturnsWithinOption;
            if (csv.RefundOption != null) Returns().RefundOption = csv.RefundOption;
            if (csv.ShippingCostPaidByOption != null) Returns().ShippingCostPaidByOption = csv.ShippingCostPaidByOption;
            if (csv.ReturnDescription != null) Returns().Description = csv.ReturnDescription;
            if (csv.IntlReturnsAcceptedOption != null) Returns().InternationalReturnsAcceptedOption = csv.IntlReturnsAcceptedOption;
            if (csv.IntlReturnsWithinOption != null) Returns().InternationalReturnsWithinOption = csv.IntlReturnsWithinOption;
            if (csv.IntlRefundOption != null) Returns().InternationalRefundOption = csv.IntlRefundOption;
            if (csv.IntlShippingCostPaidByOption != null) Returns().InternationalShippingCostPaidByOption = csv.IntlShippingCostPaidByOption;

            if (csv.ShippingProfileID != null) (Profiles().SellerShippingProfile ??= new SellerShippingProfileType()).ShippingProfileID = csv.ShippingProfileID.Value;
            if (csv.ShippingProfileName != null) (Profiles().SellerShippingProfile ??= new SellerShippingProfileType()).ShippingProfileName = csv.ShippingProfileName;
            if (csv.PaymentProfileID != null) (Profiles().SellerPaymentProfile ??= new SellerPaymentProfileType()).PaymentProfileID = csv.PaymentProfileID.Value;
            if (csv.PaymentProfileName != null) (Profiles().SellerPaymentProfile ??= new SellerPaymentProfileType()).PaymentProfileName = csv.PaymentProfileName;
            if (csv.ReturnProfileID != null) (Profiles().SellerReturnProfile ??= new SellerReturnProfileType()).ReturnProfileID = csv.ReturnProfileID.Value;
            if (csv.ReturnProfileName != null) (Profiles().SellerReturnProfile ??= new SellerReturnProfileType()).ReturnProfileName = csv.ReturnProfileName;
        }

        private static void SetPackageAndRegulatoryValues(ItemType ebay, CSVItemType csv)
        {
            ShipPackageDetailsType Package() => ebay.ShippingPackageDetails ??= new ShipPackageDetailsType();
            RegulatoryType Regulatory() => ebay.Regulatory ??= new RegulatoryType();
            // Calling GetHazmat, Manufacturer or Label also creates Regulatory when it is missing,
            // because each of them goes through Regulatory().
            Hazmat GetHazmat() => Regulatory().Hazmat ??= new Hazmat();
            PersonAddressType Manufacturer() => Regulatory().Manufacturer ??= new PersonAddressType();
            Energyefficiencylabel Label() => Regulatory().EnergyEfficiencyLabel ??= new Energyefficiencylabel();

            if (csv.WeightMajorValue != null) (Package().WeightMajor ??= new MeasureType()).Value = csv.WeightMajorValue.Value;
            if (csv.WeightMinorValue != null) (Package().WeightMinor ??= new MeasureType()).Value = csv.WeightMinorValue.Value;
            if (csv.PackageDepthValue != null) (Package().PackageDepth ??= new MeasureType()).Value = csv.PackageDepthValue.Value;
            if (csv.PackageLengthValue != null) (Package().PackageLength ??= new MeasureType()).Value = csv.PackageLengthValue.Value;
            if (csv.PackageWidthValue != null) (Package().PackageWidth ??= new MeasureType()).Value = csv.PackageWidthValue.Value;
            if (csv.PackageType != null) Package().ShippingPackage = csv.PackageType.Value;
            if (csv.PackageIrregular != null) Package().ShippingIrregular = csv.PackageIrregular.Value;

            if (csv.HazmatSignalWord != null) GetHazmat().SignalWord = csv.HazmatSignalWord;
            // Pictograms and statements are replaced with new wrappers that hold the row's lists,
            // not merged with the existing lists.
            if (csv.Pictograms != null) GetHazmat().Pictograms = new Pictograms { Pictogram = csv.Pictograms };
            if (csv.Statements != null) GetHazmat().Statements = new Statements { Statement = csv.Statements };
            if (csv.HazmatComponent != null) GetHazmat().Component = csv.HazmatComponent;

            if (csv.ManufacturerCompanyName != null) Manufacturer().CompanyName = csv.ManufacturerCompanyName;
            if (csv.ManufacturerStreet != null) Manufacturer().Street1 = csv.ManufacturerStreet;
            if (csv.ManufacturerAddressAddition != null) Manufacturer().Street2 = csv.ManufacturerAddressAddition;
            if (csv.ManufacturerCountry != null) Manufacturer().Country = csv.ManufacturerCountry.Value;
            if (csv.ManufacturerPostalCode != null) Manufacturer().PostalCode = csv.ManufacturerPostalCode;
            if (csv.ManufacturerCityName != null) Manufacturer().CityName = csv.ManufacturerCityName;
            if (csv.ManufacturerStateOrProvince != null) Manufacturer().StateOrProvince = csv.ManufacturerStateOrProvince;
            if (csv.ManufacturerEmail != null) Manufacturer().Email = csv.ManufacturerEmail;
            if (csv.ManufacturerPhone != null) Manufacturer().Phone = csv.ManufacturerPhone;

            if (csv.EnergyEfficiencyLabelImageUrl != null) Label().ImageUrl = csv.EnergyEfficiencyLabelImageUrl;
            if (csv.EnergyEfficiencyLabelProductInformationsheet != null) Label().ProductInformationsheet = csv.EnergyEfficiencyLabelProductInformationsheet;
        }

        /// <summary>
        /// Takes the listing's currency at the moment of the call, so any later change to Currency
        /// does not update amounts already built.
        /// </summary>
        private static AmountType GetAmount(double value, ItemType ebay)
        {
            return new AmountType { Value = value, CurrencyID = ebay.Currency };
        }

        #endregion

        #region Complete sale import

        /// <summary>
        /// Reads the orders of a complete-sale file by the profile's column headers; a row without
        /// an order ID is skipped, a value that cannot be read is a warning on its order.
        /// </summary>
        public static List<CSVOrderType> ReadOrders(string filePath, RensatroCSVProfileType profile)
        {
            // Using declarations dispose the reader and the parser when the method returns, even
            // if an exception is thrown.
            using var reader = new StreamReader(filePath, profile.GetEncoding());
            using var csv = new CsvReader(reader, new CsvConfiguration(profile.GetCultureInfo())
            {
                Delimiter = profile.Delimiter,
                BadDataFound = null,
                MissingFieldFound = null,
                HeaderValidated = null,
                IgnoreBlankLines = true
            });

            // CsvHelper must read the first row and register it as the header before fields can be
            // read by header name.
            csv.Read();
            csv.ReadHeader();

            var orders = new List<CSVOrderType>();
            while (csv.Read())
            {
                var order = new CSVOrderType();
                var warnings = new List<string>();

                foreach (CSVMappingType mapping in profile.Mapping)
                {
                    string value = csv.GetField(mapping.CSVHeaderField);
                    // Empty cells are skipped before parsing, so they cause no warning and leave
                    // the field unset.
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }

                    // Only six keys are read, and any other mapped column is ignored.
                    switch (mapping.InternValueID)
                    {
                        case "CSVOrderType.OrderID": order.OrderID = value; break;
                        case "CSVOrderType.Paid": order.Paid = GetBooleanField(value, mapping.DisplayName, warnings); break;
                        case "CSVOrderType.Shipped": order.Shipped = GetBooleanField(value, mapping.DisplayName, warnings); break;
                        case "CSVOrderType.ShippedTime": order.ShippedTime = GetDateTimeField(value, mapping.DisplayName, warnings, profile); break;
                        case "CSVOrderType.ShipmentTrackingNumber": order.ShipmentTrackingNumber = value; break;
                        case "CSVOrderType.ShippingCarrier": order.ShippingCarrier = value; break;
                    }
                }

                // Rows without an order id are dropped along with their warnings.
                if (!string.IsNullOrEmpty(order.OrderID))
                {
                    // Multiple warnings are joined with newlines into one message. The Warning
                    // status lets later steps keep that message after a successful request.
                    order.SetProcessStatus(warnings.Any() ? string.Join("\n", warnings) : null, warnings.Any() ? ProcessStatusCodeType.Warning : ProcessStatusCodeType.None);
                    orders.Add(order);
                }
            }

            return orders;
        }

        /// <summary>
        /// Marks each order paid and/or shipped with its tracking number on eBay (CompleteSale); an
        /// order eBay refuses gets its message and the Error status.
        /// </summary>
        public static async Task HandleCompleteSaleImport(List<CSVOrderType> orders)
        {
            // Orders are sent one after another, each awaited before the next. A failure marks
            // only that order and the loop continues.
            foreach (CSVOrderType order in orders)
            {
                try
                {
                    // The request uses the site and account from the current settings and user
                    // data, the same for every order.
                    var request = new Http.Ebay.Request.CompleteSaleRequest(new Http.Ebay.Request.RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID))
                    {
                        Paid = order.Paid,
                        ShippedTime = order.ShippedTime ?? DateTime.UtcNow,
                        ShipmentTrackingDetails = string.IsNullOrEmpty(order.ShipmentTrackingNumber) ? null : new ShipmentTrackingDetailsType
                        {
                            ShipmentTrackingNumber = order.ShipmentTrackingNumber,
                            ShippingCarrierUsed = order.ShippingCarrier
                        },
                        Shipped = order.Shipped
                    };

                    await request.Execute(order.OrderID);

                    // Reading warnings stay on the order. Only an order without warnings is marked
                    // Success.
                    if (order.ProcessStatus != ProcessStatusCodeType.Warning)
                    {
                        order.SetProcessStatus(null, ProcessStatusCodeType.Success);
                    }
                }
                catch (Models.Exceptions.RensatroException ex)
                {
                    // eBay's own error message becomes the order's status text. It is null when
                    // the exception carries no error.
                    order.SetProcessStatus(ex.Error?.ErrorMessage, ProcessStatusCodeType.Error);
                }
                catch (Exception ex)
                {
                    // Unexpected exceptions are reported through App.CaptureException, and the
                    // order is marked with the exception's message.
                    App.CaptureException(ex);
                    order.SetProcessStatus(ex.Message, ProcessStatusCodeType.Error);
                }
            }
        }

        #endregion
    }
}

/*
 * Writes inventory rows to a CSV writer and reads item rows from a CSV file, both shaped by the
 * caller's data or profile. The writer emits one row per listing without variations, or one row
 * per variation, in a fixed column order. Reading takes the encoding, culture, delimiter and list
 * split character from the profile, treats the first row as the header, and maps each later row
 * through GetItemRecord, keeping only non-null results.
 */
using CsvHelper;
using CsvHelper.Configuration;
using rensatro.Models;
using rensatro.Models.CSV;
using System.Collections.Generic;
using System.IO;

namespace rensatro.Services.CSV
{
    public static partial class CSVEngine
    {
        private static void WriteInventoryRecord(CsvWriter csv, RensatroItemType item)
        {
            // A listing without variations gives one row; otherwise each variation gives its own
            // row, and an empty variation list gives none.
            if (item.EbayItemType.Variations == null || item.EbayItemType.Variations.Variation == null)
            {
                // Columns are status, item ID, SKU, remaining stock, price, EAN, UPC and ISBN, and
                // both branches must keep this order so the rows line up.
                csv.WriteField(item.ItemStatus);
                csv.WriteField(item.ItemID);
                csv.WriteField(item.EbayItemType.SKU);
                // Remaining stock is quantity minus quantity sold, with a missing selling status
                // counting as zero sold: 10 listed and 3 sold gives 7. The listing's Quantity
                // itself is left as it is.
                csv.WriteField(item.EbayItemType.Quantity - (item.EbayItemType.SellingStatus?.QuantitySold ?? 0));
                // A missing start price is written as 0, and missing product details leave their
                // code fields empty.
                csv.WriteField(item.EbayItemType.StartPrice?.Value ?? 0);
                csv.WriteField(item.EbayItemType.ProductListingDetails?.EAN);
                csv.WriteField(item.EbayItemType.ProductListingDetails?.UPC);
                csv.WriteField(item.EbayItemType.ProductListingDetails?.ISBN);
                csv.NextRecord();
            }
            else
            {
                foreach (var variation in item.EbayItemType.Variations.Variation)
                {
                    csv.WriteField(item.ItemStatus);
                    csv.WriteField(item.ItemID);
                    csv.WriteField(variation.SKU);
                    // Same remaining stock per variation; the variation's Quantity is left as it is.
                    csv.WriteField(variation.Quantity - (variation.SellingStatus?.QuantitySold ?? 0));
                    csv.WriteField(variation.StartPrice?.Value ?? 0);
                    csv.WriteField(variation.VariationProductListingDetails?.EAN);
                    csv.WriteField(variation.VariationProductListingDetails?.UPC);
                    csv.WriteField(variation.VariationProductListingDetails?.ISBN);
                    csv.NextRecord();
                }
            }
        }
        public static List<CSVItemType> ReadItems(string filePath, RensatroCSVProfileType profile)
        {
            using (StreamReader sr = new StreamReader(filePath, profile.GetEncoding()))
            {
                // Empty handlers make bad data and missing fields pass without an exception, while
                // returning true from ReadingExceptionOccurred still lets reading errors be
                // thrown; a null HeaderValidated skips header checks.
                var configuration = new CsvConfiguration(profile.GetCultureInfo())
                {
                    Delimiter = profile.Delimiter,
                    BadDataFound = context =>
                    {
                    },
                    MissingFieldFound = val =>
                    {
                    },
                    ReadingExceptionOccurred = exception =>
                    {
                        return true;
                    },
                    HeaderValidated = null,
                    IgnoreBlankLines = true
                };

                List<CSVItemType> csvItems = new List<CSVItemType>();

                using (CsvReader csv = new CsvReader(sr, configuration))
                {
                    // The converters must be registered before any row is read so that list-typed
                    // fields are split on the profile's character.
                    csv.Context.TypeConverterCache.AddConverter<List<string>>(new StringListConverter(profile.ListSplitChar));
                    csv.Context.TypeConverterCache.AddConverter<List<rensatro.Models.Ebay.Trading.BuyerPaymentMethodCodeType>>(new PaymentMethodListConverter(profile.ListSplitChar));
                    csv.Context.TypeConverterCache.AddConverter<List<rensatro.Models.Ebay.ItemCompatibilityType>>(new ItemCompatibilityListConverter(profile.ListSplitChar));

                    // The first row is read and kept as the header so that fields can be found by
                    // name in the loop.
                    csv.Read();
                    csv.ReadHeader();

                    while (csv.Read())
                    {
                        CSVItemType? csvItem = GetItemRecord(csv, profile);
                        if (csvItem != null)
                        {
                            csvItems.Add(csvItem);
                        }
                    }
                }

                return csvItems;
            }
        }
    }
}

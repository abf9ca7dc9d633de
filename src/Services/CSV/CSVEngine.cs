using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using rensatro.Models;
using rensatro.Models.CSV;
using rensatro.Models.Ebay.Trading;
using rensatro.Services.Data;
using rensatro.Services.Ebay.Trading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace rensatro.Services.CSV
{
    public static partial class CSVEngine
    {
        public static ProfileMapping ProfileMapping { get; set; }
        private static string NumberErrorMessage { get; set; }
        private static string BooleanErrorMessage { get; set; }
        private static string EnumErrorMessage { get; set; }
        private static string DateErrorMessage { get; set; }

        /// <summary>
        /// Failures while loading the messages are swallowed, so the messages stay null and the
        /// engine still loads.
        /// </summary>
        static CSVEngine()
        {
            try
            {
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
        /// Same output as the overload taking items, but items are fetched one by one from the
        /// given source by id.
        /// </summary>
        public static async Task WriteItems(List<string> itemIds, string filePath, RensatroCSVProfileType profile, ItemSourceCodeType itemSource = ItemSourceCodeType.Local)
        {
            // The file is overwritten, not appended, in the profile's encoding.
            using (var writer = new StreamWriter(filePath, false, profile.GetEncoding()))
            {
                var config = new CsvConfiguration(profile.GetCultureInfo()) { Delimiter = profile.Delimiter };

                using (var csv = new CsvWriter(writer, config))
                {
                    // Numbers, dates and lists are formatted with the profile's culture, date
                    // format and list separator rather than the writer's defaults; these
                    // converters must be registered before any record is written.
                    csv.Context.TypeConverterCache.AddConverter(typeof(double), new DoubleConverter(profile.GetCultureInfo()));
                    csv.Context.TypeConverterCache.AddConverter(typeof(float), new FloatConverter(profile.GetCultureInfo()));
                    csv.Context.TypeConverterCache.AddConverter(typeof(DateTime), new DateTimeConverter(profile.DateFormat));
                    csv.Context.TypeConverterCache.AddConverter(typeof(List<string>), new StringListConverter(profile.ListSplitChar));
                    csv.Context.TypeConverterCache.AddConverter(typeof(List<BuyerPaymentMethodCodeType>), new PaymentMethodListConverter(profile.ListSplitChar));

                    // All items are loaded before anything is written because the header row needs
                    // every specific name from every item.
                    var items = new List<RensatroItemType>();
                    var specificHeaders = new List<string>();

                    foreach (var itemId in itemIds)
                    {
                        var item = await ItemService.GetItem(itemId, itemSource);

                        // Ids whose item cannot be loaded are skipped, so the file can hold fewer
                        // rows than ids given.
                        if (item != null)
                        {
                            items.Add(item);

                            // With no prefix set, no extra columns are collected, and the record
                            // writer gets an empty list.
                            if (!string.IsNullOrEmpty(profile.ItemSpecificPrefix))
                            {
                                // A null ItemSpecifics list makes the comparison false, so an item
                                // without specifics adds no columns.
                                for (int j = 0; j < item.EbayItemType.ItemSpecifics?.Count; j++)
                                {
                                    var isName = item.EbayItemType.ItemSpecifics[j].Name;
                                    // Names are collected once each in first-seen order; that
                                    // order fixes the column order of the extra columns, e.g.
                                    // items with {Color, Size} and {Size, Brand} give Color, Size,
                                    // Brand.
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
                    // Specific headers follow the profile's mapped columns, so each record must
                    // write its mapped fields first and then one field per specific name, in this
                    // same order.
                    specificHeaders.ForEach(x => csv.WriteField(profile.ItemSpecificPrefix + x));
                    csv.NextRecord();

                    // write records
                    foreach (var item in items)
                    {
                        // Inventory profiles write through a record writer that gets no profile or
                        // specific headers, so extra columns in the header stay unfilled for these
                        // rows.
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

                    // Specific names are gathered over all items before the header row, as in the
                    // id-based overload.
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
    }
}

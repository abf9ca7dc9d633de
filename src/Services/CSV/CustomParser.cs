/*
 * Builds import items from three semicolon-separated files, an item data file, a specifics file
 * and a parts file, with an optional template item from a fourth file. Combine7613 runs the
 * readers in a fixed order: ReadItemData makes one item per row keyed by the trimmed
 * Artikelnummer3 column, then ReadSpecifics and ReadParts attach their rows to the items whose
 * ItemID matches that key. Only after all three have run is ItemID cleared, since the later
 * readers need it for matching. Each reader uses no-op handlers for bad data and missing fields,
 * so that malformed rows do not stop the import.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using rensatro.Models.CSV;
using rensatro.Models;
using rensatro.Models.Ebay;
using Newtonsoft.Json;
using rensatro.Services.Utils;

namespace rensatro.Services.CSV
{
    public static class CustomParser
    {
        /// <summary>
        /// dataPath is optional; when it is given, the first item read from it with the
        /// RensatroItem profile becomes the template that every row starts from.
        /// </summary>
        public static List<CSVItemType> Combine7613(string itemDataPath, string specificsPath, string partsPath, string dataPath = null)
        {
            try
            {
                CSVItemType itemData = null;
                if (!string.IsNullOrEmpty(dataPath))
                {
                    // If no RensatroItem profile exists or the file yields no items, itemData
                    // stays null and the built-in defaults are used.
                    itemData = CSVEngine.ReadItems(dataPath, CSVService.CSVProfiles.FirstOrDefault(x => x.ProfileType == CSVProfileTypeCodeType.RensatroItem))?.FirstOrDefault();
                }
                var items = ReadItemData(itemDataPath, itemData);
                items = ReadSpecifics(specificsPath, items);
                items = ReadParts(partsPath, items);
                // The article number still survives in SKU, which ReadItemData set equal to
                // ItemID.
                items.ForEach(x => x.ItemID = null);
                return items;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static List<CSVItemType> ReadItemData(string path, CSVItemType source)
        {
            using (var sr = new StreamReader(path, true))
            {
                // The delimiter is fixed to a semicolon regardless of culture, and the no-op
                // handlers plus the false return from ReadingExceptionOccurred keep reading after
                // bad fields, missing columns or read errors.
                var csvConfiguration = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    Delimiter = ";",
                    BadDataFound = context => { },
                    MissingFieldFound = val => { },
                    ReadingExceptionOccurred = ex => false,
                    HeaderValidated = null,
                    IgnoreBlankLines = true,
                };

                var items = new List<CSVItemType>();

                using (var reader = new CsvReader(sr, csvConfiguration, false))
                {
                    // The first Read followed by ReadHeader consumes the header row, so that
                    // GetField can look fields up by column name.
                    reader.Read();
                    reader.ReadHeader();

                    while (reader.Read())
                    {
                        var item = new CSVItemType()
                        {
                            ItemStatus = ItemStatusCodeType.Active,
                            Action = ItemActionCodeType.PartialRevise,
                            ListingType = rensatro.Models.Ebay.Trading.ListingTypeCodeType.FixedPriceItem,
                            Site = rensatro.Models.Ebay.Trading.SiteCodeType.Germany
                        };

                        // When a template is given, the defaults set above are discarded and the
                        // row starts from the template's Copy instead.
                        if (source != null)
                        {
                            item = source.Copy();
                        }

                        // This trimmed value is the key that ReadSpecifics and ReadParts match
                        // against.
                        item.ItemID = reader.GetField("Artikelnummer3")?.Trim();
                        item.SKU = item.ItemID;
                        item.Title = reader.GetField("Artikelname2");

                        item.EAN = reader.GetField("EAN");

                        // Any specifics coming from the template are replaced by these two
                        // entries; the specifics file is appended after them.
                        item.ItemSpecifics = new List<NameValueListType>()
                        {
                            new NameValueListType()
                            {
                                Name = "Hersteller",
                                Value = new List<string>(){ reader.GetField("Hersteller") }
                            },
                            new NameValueListType()
                            {
                                Name = "Hersteller-Artikelnummer",
                                Value = new List<string>(){ reader.GetField("Artikelnummer") }
                            }
                        };

                        // Up to three pictures are taken in column order with blank cells skipped.
                        // Example: Bild1 and Bild3 filled and Bild2 blank gives two URLs. When all
                        // three are blank, PictureURL is left as it was, which keeps the
                        // template's pictures.
                        var pictureUrls = new List<string>();
                        if (!string.IsNullOrWhiteSpace(reader.GetField("Bild1")))
                        {
                            pictureUrls.Add(reader.GetField("Bild1"));
                        }
                        if (!string.IsNullOrWhiteSpace(reader.GetField("Bild2")))
                        {
                            pictureUrls.Add(reader.GetField("Bild2"));
                        }
                        if (!string.IsNullOrWhiteSpace(reader.GetField("Bild3")))
                        {
                            pictureUrls.Add(reader.GetField("Bild3"));
                        }
                        if (pictureUrls.Any())
                        {
                            item.PictureURL = pictureUrls;
                        }

                        items.Add(item);
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Groups the specifics rows first by article number and then by specific name, then
        /// appends each group to the matching item.
        /// </summary>
        private static List<CSVItemType> ReadSpecifics(string path, List<CSVItemType> items)
        {
            using (var sr = new StreamReader(path, true))
            {
                var csvConfiguration = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    Delimiter = ";",
                    BadDataFound = context => { },
                    MissingFieldFound = val => { },
                    ReadingExceptionOccurred = ex => false,
                    HeaderValidated = null,
                    IgnoreBlankLines = true,
                };

                // Maps each article number to its specifics, kept in the order in which their
                // names first appear.
                var specifics = new Dictionary<string, List<NameValueListType>>();

                using (var reader = new CsvReader(sr, csvConfiguration, false))
                {
                    reader.Read();
                    reader.ReadHeader();

                    while (reader.Read())
                    {
                        // A row without an article number belongs to no item and is skipped,
                        // since the dictionary takes no null key.
                        var field = reader.GetField("Artikelnummer3")?.Trim();
                        if (field == null)
                            continue;

                        if (!specifics.TryGetValue(field, out var itemSpecifics))
                        {
                            itemSpecifics = new List<NameValueListType>();
                            specifics.Add(field, itemSpecifics);
                        }

                        var specificName = reader.GetField("Merkmalname");
                        // Rows repeating a name add to the same entry. Example: two rows for one
                        // article with Merkmalname Farbe and values Rot and Blau give one Farbe
                        // entry holding Rot and Blau.
                        var specific = itemSpecifics.FirstOrDefault(x => x.Name == specificName);

                        if (specific == null)
                        {
                            specific = new NameValueListType()
                            {
                                Name = specificName,
                                Value = new List<string>()
                            };
                            itemSpecifics.Add(specific);
                        }

                        specific.Value.Add(reader.GetField("Merkmalwertname 1"));
                    }
                }

                foreach (var specific in specifics)
                {
                    if (specifics.Values?.Any() == true)
                    {
                        // Specifics for article numbers that have no row in the item data are
                        // discarded.
                        var item = items.FirstOrDefault(x => x.ItemID == specific.Key);
                        if (item != null)
                        {
                            if (item.ItemSpecifics == null)
                            {
                                item.ItemSpecifics = new List<NameValueListType>();
                            }

                            if (SettingsHelper.Settings.ImportExportSettings.CsvCombineItemSpecifics)
                            {
                                foreach (var itemSpecific in specific.Value)
                                {
                                    // When the setting is on, a name with more than 30 values is
                                    // replaced by whatever CSVEngine.CombineItemSpecifics returns
                                    // for it. Example: 31 values go through the combiner, while 30
                                    // are added unchanged.
                                    if (itemSpecific.Value.Count > 30)
                                    {
                                        item.ItemSpecifics.AddRange(CSVEngine.CombineItemSpecifics(itemSpecific.Name, itemSpecific.Value));
                                    }
                                    else
                                    {
                                        item.ItemSpecifics.Add(itemSpecific);
                                    }
                                }
                            }
                            else
                            {
                                // With the setting off, every grouped specific is appended as it
                                // is, whatever its number of values.
                                item.ItemSpecifics.AddRange(specific.Value);
                            }
                        }
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Fills each matched item's KTypes from the Attributwert column of the parts file.
        /// </summary>
        private static List<CSVItemType> ReadParts(string path, List<CSVItemType> items)
        {
            using (var sr = new StreamReader(path, true))
            {
                var csvConfiguration = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    Delimiter = ";",
                    BadDataFound = context => { },
                    MissingFieldFound = val => { },
                    ReadingExceptionOccurred = ex => false,
                    HeaderValidated = null,
                    IgnoreBlankLines = true,
                };


                // Holds the items whose KTypes have already been reset during this read.
                var started = new HashSet<CSVItemType>();

                using (var reader = new CsvReader(sr, csvConfiguration, false))
                {
                    reader.Read();
                    reader.ReadHeader();

                    while (reader.Read())
                    {
                        var itemID = reader.GetField("Artikelnummer3")?.Trim();
                        // Rows whose article number matches no item are ignored.
                        var item = items.FirstOrDefault(x => x.ItemID == itemID);

                        if (item != null)
                        {
                            // KTypes is replaced on the first matching row only, so the rows of
                            // an article with several parts rows are all kept.
                            if (started.Add(item))
                                item.KTypes = new List<ItemCompatibilityType>();

                            // Attributwert holds several entries separated by semicolons, and each
                            // entry is split at its first space into a KType and a note. Example:
                            // 12345 bis 2010 gives KType 12345 with the note bis 2010, while an
                            // entry of just 12345 gives a KType and no note.
                            var value = reader.GetField("Attributwert");
                            foreach (var ktypeEntry in value.Split(';'))
                            {
                                var split = ktypeEntry.Split(new[] { ' ' }, 2);

                                if (split.Length == 2)
                                {
                                    item.KTypes.Add(new ItemCompatibilityType
                                    {
                                        NameValueList = new List<NameValueListType>() { new NameValueListType() { Name = "KType", Value = new List<string>(){ split[0] } } },
                                        CompatibilityNotes = split[1]
                                    });
                                }
                                else
                                {
                                    item.KTypes.Add(new ItemCompatibilityType
                                    {
                                        NameValueList = new List<NameValueListType>() { new NameValueListType() { Name = "KType", Value = new List<string>(){ ktypeEntry } } }
                                    });
                                }
                            }
                        }
                    }
                }

                return items;
            }
        }
    }
}

/*
 * Writes a semicolon-style, profile-configured CSV of vehicle compatibility rows for a list of
 * item IDs, one row per compatibility entry. Items are fetched one after another, and the first
 * item that has compatibility entries fixes both the column set and the site for the whole file.
 * The header row is written only at that point, so if no item qualifies the file is left empty.
 * Items without entries or on another site are left out.
 */
using CsvHelper;
using CsvHelper.Configuration;
using rensatro.Models.CSV;
using rensatro.Models;
using rensatro.Models.Ebay;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace rensatro.Services.CSV
{
    public static partial class CSVEngine
    {
        #region Export
        public static async Task SaveExportFile(string filePath, RensatroCSVProfileType profile, List<string> itemIds, ItemSourceCodeType itemSource)
        {
            // Append is false, so an existing file at the path is overwritten; the encoding,
            // culture and delimiter all come from the profile.
            using var sw = new StreamWriter(filePath, false, profile.GetEncoding());
            {
                var csvConfiguration = new CsvConfiguration(profile.GetCultureInfo()) { Delimiter = profile.Delimiter };
                using (var csvWriter = new CsvWriter(sw, csvConfiguration, false))
                {
                    // The header row is held back until the first qualifying item, because the
                    // compatibility name columns are only known then.
                    var headers = new List<string>();
                    profile.Mapping.ForEach((mapping) =>
                    {
                        headers.Add(mapping.CSVHeaderField);
                    });

                    // Stays null until an item with compatibility entries is found; from then on
                    // it decides the columns and the site that later items must match.
                    RensatroItemType firstItem = null;
                    foreach (var itemID in itemIds)
                    {
                        // Daten holen
                        var item = await ItemService.GetItem(itemID, itemSource);

                        if (item?.EbayItemType?.ItemCompatibilityList?.Compatibility?.Any() == true)
                        {
                            if (firstItem == null)
                            {
                                firstItem = item;

                                // Only the names of the first item's first entry become columns,
                                // so names that appear only in later entries or later items are
                                // not written. Example: names Make and Model give the headers
                                // mapping fields, then Make, Model, Note.
                                var firstItemCompatibilityType = item.EbayItemType.ItemCompatibilityList.Compatibility.FirstOrDefault();
                                firstItemCompatibilityType?.NameValueList?.ForEach((nameValueListType) =>
                                {
                                    headers.Add(nameValueListType.Name);
                                });

                                headers.Add("Note");

                                headers.ForEach((header) =>
                                {
                                    csvWriter.WriteField(header);
                                });
                                csvWriter.NextRecord();
                            }

                            // Items on a different site are dropped entirely rather than written
                            // under columns taken from the first item.
                            if (item.EbayItemType.Site == firstItem.EbayItemType.Site)
                            {
                                // EBay Partsfinder-Exportformat
                                foreach (var itemCompatibilityType in item.EbayItemType.ItemCompatibilityList.Compatibility)
                                {
                                    foreach (var header in headers)
                                    {
                                        // Fields follow the header list in order, so each row
                                        // lines up with the header row; mapping headers other than
                                        // ItemID and SKU fall to the default branch.
                                        switch (header)
                                        {
                                            case "ItemID":
                                                csvWriter.WriteField(item.ItemID);
                                                break;

                                            case "SKU":
                                                csvWriter.WriteField(item.EbayItemType.SKU);
                                                break;

                                            case "Note":
                                                csvWriter.WriteField(itemCompatibilityType.CompatibilityNotes);
                                                break;

                                            default:
                                                var nameValueListType = itemCompatibilityType.NameValueList?.FirstOrDefault(x => x.Name == header);
                                                // Only the first value of a name is written, and an
                                                // empty string fills any missing name so that every
                                                // row keeps the same field count.
                                                csvWriter.WriteField(nameValueListType?.Value?.FirstOrDefault() ?? "");
                                                break;
                                        }
                                    }
                                    csvWriter.NextRecord();
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}

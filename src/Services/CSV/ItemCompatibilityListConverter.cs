/*
 * Reads a CSV cell of compatibility entries into a list of ItemCompatibilityType. Each item holds
 * one name-value pair named KType and, when given, notes. Entries are split on the first character
 * of ListSplitChar, and each entry is split at its first space into KType value and notes.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using rensatro.Models.Ebay;
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Services.CSV
{
    public class ItemCompatibilityListConverter : ITypeConverter
    {
        public string ListSplitChar { get; set; }

        public ItemCompatibilityListConverter()
        {
            ListSplitChar = "|";
        }

        public ItemCompatibilityListConverter(string listSplitChar)
        {
            ListSplitChar = listSplitChar;
        }

        public object? ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (string.IsNullOrEmpty(text))
            {
                // An empty cell gives null, not an empty list.
                return null;
            }

            List<ItemCompatibilityType> compatibilityList = new List<ItemCompatibilityType>();

            // Only the first character of ListSplitChar is used as the separator, so a longer
            // setting splits on that character alone.
            foreach (var com in text.Split(ListSplitChar.First()))
            {
                // The count of 2 keeps any further spaces in the notes. Example: "12345 Front axle
                // only|67890" gives KType 12345 with notes "Front axle only", then KType 67890
                // with no notes.
                string[] KTypeText = com.Split(new char[] { ' ' }, 2);

                if (KTypeText.Length == 2)
                {
                    compatibilityList.Add(new ItemCompatibilityType()
                    {
                        NameValueList = new List<NameValueListType>()
                        {
                            new NameValueListType()
                            {
                                Name = "KType",
                                Value = new List<string>()
                                {
                                    KTypeText[0]
                                }
                            }
                        },
                        CompatibilityNotes = KTypeText[1],
                    });

                }
                else
                {
                    // An entry without a space becomes the KType value as a whole, with
                    // CompatibilityNotes left unset.
                    compatibilityList.Add(new ItemCompatibilityType()
                    {
                        NameValueList = new List<NameValueListType>()
                        {
                            new NameValueListType()
                                {
                                    Name = "KType",
                                    Value = new List<string>()
                                    {
                                        com
                                    }
                                }
                        }
                    });
                }
            }

            return compatibilityList;
        }

        public string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            return "";
        }

    }
}

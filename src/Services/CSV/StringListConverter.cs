/*
 * Turns a CSV cell into a list of strings split on the first character of ListSplitChar, and joins
 * a list back with the whole ListSplitChar. A single-character separator therefore round-trips.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Services.CSV
{
    public class StringListConverter : ITypeConverter
    {
        public string ListSplitChar { get; set; }

        public StringListConverter()
        {
            ListSplitChar = "|";
        }

        public StringListConverter(string listSplitChar)
        {
            ListSplitChar = listSplitChar;
        }

        public object? ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if(string.IsNullOrEmpty(text))
            {
                return null;
            }

            // Empty pieces are kept: "a||b" gives a, an empty string and b.
            return text.Split(ListSplitChar.First()).ToList();
        }

        public string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            if (value is not List<string> list)
            {
                return "";
            }

            return string.Join(ListSplitChar, list);
        }

    }
}

/*
 * A CsvHelper converter that reads and writes double cells through one culture, the current
 * culture unless another is passed, and returns null for cells it can't parse.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System.Globalization;

namespace rensatro.Services.CSV
{
    public class DoubleConverter : ITypeConverter
    {
        private CultureInfo Info { get; set; }

        public DoubleConverter()
        {
            Info = CultureInfo.CurrentCulture;
        }

        public DoubleConverter(CultureInfo info)
        {
            Info = info;
        }

        public object? ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            // NumberStyles.Any also accepts grouping, currency signs and exponents; with de-DE,
            // "1.234,5" reads as 1234.5.
            if (double.TryParse(text, NumberStyles.Any, Info, out double result))
            {
                return result;
            }
            return null;
        }

        public string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            if (value is double d)
            {
                return d.ToString(Info);
            }
            return "";
        }
    }
}

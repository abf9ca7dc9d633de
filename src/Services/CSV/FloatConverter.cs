using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System.Globalization;


namespace rensatro.Services.CSV
{
    /// <summary>
    /// Converts float cells in both directions through a single culture, CurrentCulture by default,
    /// so a file written with that culture reads back with the same separators.
    /// </summary>
    public class FloatConverter : ITypeConverter
    {
        private CultureInfo Info { get; set; }

        public FloatConverter()
        {
            Info = CultureInfo.CurrentCulture;
        }

        public FloatConverter(CultureInfo info)
        {
            Info = info;
        }

        public object? ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            // Text that doesn't parse, an empty cell included, gives null instead of an exception.
            if (float.TryParse(text, NumberStyles.Any, Info, out float result))
            {
                return result;
            }
            return null;
        }

        public string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            if (value is float f)
            {
                return f.ToString(Info);
            }
            return "";
        }
    }

}

/*
 * A CsvHelper converter for DateTime columns. It writes dates in Format with the invariant culture
 * and reads them back, also accepting other dates the culture can read. A cell it can't read
 * becomes null.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System;
using System.Globalization;


namespace rensatro.Services.CSV
{
    public class DateTimeConverter : ITypeConverter
    {
        /// <summary>
        /// With a null or empty Format, reading goes straight to the culture parse and writing uses
        /// the general date pattern.
        /// </summary>
        private string Format { get; set; }

        public DateTimeConverter(string format)
        {
            Format = format;
        }

        public object? ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            // A date in Format, the form ConvertToString writes, is read first; any other date
            // the machine culture understands is accepted too.
            if (!string.IsNullOrEmpty(Format) && DateTime.TryParseExact(text, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime exact))
            {
                return exact;
            }
            if (DateTime.TryParse(text, out DateTime result))
            {
                return result;
            }
            return null;
        }

        public string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            if (value is DateTime dt)
            {
                // Ticks 0 is default(DateTime), so an unset date is written as an empty cell
                // rather than as the year-1 date.
                if (dt.Ticks != 0L)
                {
                    return dt.ToString(Format, CultureInfo.InvariantCulture);
                }
            }
            return "";
        }
    }
}

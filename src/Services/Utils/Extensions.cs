using Newtonsoft.Json;

namespace rensatro.Services.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// Returns an empty string for null, so the value can go to the clipboard or a text field.
        /// </summary>
        public static string ConvertNullStrings(this string value)
        {
            return value ?? string.Empty;
        }
    }

    public static class ObjectExtensions
    {
        /// <summary>
        /// A copy that shares no references with the source, made by a JSON round trip of its
        /// public properties.
        /// </summary>
        public static T DeepCopy<T>(this T source)
        {
            if (source == null)
            {
                return default;
            }

            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }
    }
}

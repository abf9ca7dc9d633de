namespace rensatro.Models
{
    /// <summary>
    /// A key with a text value, e.g. a picture's Id and its address.
    /// </summary>
    public class KeyStringValueType
    {
        public KeyStringValueType()
        {
        }

        public KeyStringValueType(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }
    }
}

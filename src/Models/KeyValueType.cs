namespace rensatro.Models
{
    /// <summary>
    /// One field and its new value, e.g. for a PATCH to the server.
    /// </summary>
    public class KeyValueType
    {
        public KeyValueType(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public object Value { get; set; }
    }
}

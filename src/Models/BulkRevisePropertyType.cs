namespace rensatro.Models
{
    /// <summary>
    /// One row of the bulk-revise review list: the property that changes, its label and the new
    /// value as text. A row starts enabled; unticking it resets the property.
    /// </summary>
    public class BulkRevisePropertyType
    {
        public BulkRevisePropertyType(string property, string displayName, string displayValue)
        {
            Property = property;
            DisplayName = displayName;
            DisplayValue = displayValue;
            IsEnabled = true;
        }

        public string Property { get; set; }
        public string DisplayName { get; set; }
        public string DisplayValue { get; set; }
        public bool IsEnabled { get; set; }
    }
}

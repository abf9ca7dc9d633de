/*
 * Pairs a property's internal name with the name shown to users.
 */
namespace rensatro.Models.Ebay
{
    public class CompatibilityPropertyType
    {
        public string PropertyName { get; set; }

        public string PropertyDisplayName { get; set; }
    }
}

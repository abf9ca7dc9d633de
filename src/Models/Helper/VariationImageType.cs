using System.Collections.Generic;

namespace rensatro.Models.Helper
{
    /// <summary>
    /// The pictures of the variations for one variation specific (e.g. "Color"), one entry per value.
    /// </summary>
    public class VariationImageType
    {
        public string VariationType { get; set; }

        public List<VariationTypeImageType> VariationTypeImages { get; set; } = new List<VariationTypeImageType>();
    }
}

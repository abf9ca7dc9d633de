using rensatro.Models.Images;
using System.Collections.Generic;

namespace rensatro.Models.Helper
{
    /// <summary>
    /// The pictures of one variation value (e.g. "Red").
    /// </summary>
    public class VariationTypeImageType
    {
        public string VariationSpecificName { get; set; }

        public List<ImageType> Images { get; set; } = new List<ImageType>();
    }
}

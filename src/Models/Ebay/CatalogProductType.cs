/*
 * Carries one catalog product: its ID, identifier lists (GTIN, EAN, UPC, ISBN, MPN), brand, title,
 * description, aspects, images, categories, links and version.
 */
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Models.Ebay
{
    public class CatalogProductType
    {
        public string EPID { get; set; }

        public List<string> GTIN { get; set; }
        public List<string> EAN { get; set; }
        public List<string> UPC { get; set; }
        public List<string> ISBN { get; set; }

        public string Brand { get; set; }
        public List<string> MPN { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public List<CatalogAspectType> Aspects { get; set; }

        public CatalogImageType Image { get; set; }
        public List<CatalogImageType> AdditionalImages { get; set; }

        public string PrimaryCategoryId { get; set; }
        public List<string> OtherApplicableCategoryIds { get; set; }

        public string ProductHref { get; set; }
        public string ProductWebUrl { get; set; }

        public string Version { get; set; }


        /// <summary>
        /// DetailsLoaded is a plain flag with no logic behind it; nothing in this class sets it.
        /// </summary>
        public bool DetailsLoaded { get; set; }


        /// <summary>
        /// Returns the first entry of any identifier list, or null when the list is null or empty;
        /// for example ["A1", "B2"] gives "A1". It reads no instance state.
        /// </summary>
        public string GetFirstIdentifier(List<string> list)
        {
            if (list == null || !list.Any())
                return null;

            return list[0];
        }
    }
}

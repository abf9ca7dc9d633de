/*
 * Pairs one localized aspect name with its list of localized values.
 */
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class CatalogAspectType
    {
        public string LocalizedName { get; set; }
        public List<string> LocalizedValues { get; set; }
    }
}

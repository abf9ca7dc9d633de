/*
 * Serializable wrapper holding one suggested CategoryType.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]

    public class SuggestedCategoryType
    {
        public CategoryType Category { get; set; }
    }
}

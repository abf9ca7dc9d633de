/*
 * Serializable limits on item specifics: counts of names and values, and character lengths of
 * each.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ItemSpecificDetailsType
    {
        public int MaxItemSpecificsPerItem { get; set; }

        public int MaxValuesPerName { get; set; }

        public int MaxCharactersPerValue { get; set; }

        public int MaxCharactersPerName { get; set; }
    }
}

/*
 * Serializable compatibility list: entries of name-value lists with notes and a per-entry Delete
 * flag, plus a list-wide ReplaceAll flag.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]

    public class ItemCompatibilityListType
    {
        public List<ItemCompatibilityType> Compatibility { get; set; }
        public bool ReplaceAll { get; set; }
    }

    [Serializable]
    public class ItemCompatibilityType
    {
        public bool Delete { get; set; }
        public List<NameValueListType> NameValueList { get; set; }
        public string CompatibilityNotes { get; set; }
    }
}

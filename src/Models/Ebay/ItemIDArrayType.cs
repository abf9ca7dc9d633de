/*
 * Serializable wrapper holding a list of item ID strings.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ItemIDArrayType
    {
        public List<string> ItemID { get; set; }
    }
}

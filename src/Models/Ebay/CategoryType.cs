/*
 * Serializable category record with an ID, a name, a level, lists of parent IDs and parent names,
 * a leaf flag and an ORPA flag.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]

    public class CategoryType
    {
        public string CategoryID { get; set; }
        public int CategoryLevel { get; set; }
        public string CategoryName { get; set; }
        public List<string> CategoryParentID { get; set; }
        public List<string> CategoryParentName { get; set; }
        public bool LeafCategory { get; set; }
        public bool ORPA { get; set; }
    }
}

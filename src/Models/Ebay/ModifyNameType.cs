/*
 * Serializable pair of a Name string and a NewName string.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ModifyNameType
    {
        public string Name { get; set; }
        public string NewName { get; set; }
    }
}

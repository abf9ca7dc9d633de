/*
 * Serializable name with a string list of values; the parameterless constructor leaves Value null,
 * while the two-argument one wraps its single value in a new one-element list.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]

    public class NameValueListType
    {
        public string Name { get; set; }
        public List<string> Value { get; set; }

        public NameValueListType() { }

        public NameValueListType(string name, string value)
        {
            Name = name;
            Value = new List<string>() { value };
        }
    }
}

/*
 * Serializable condition descriptor: a name, a list of values and free-text additional info.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ConditionDescriptorType
    {
        public string AdditionalInfo { get; set; }
        public string Name { get; set; }
        public List<string> Value { get; set; }
    }
}

/*
 * Serializable wrapper holding a list of condition descriptors under one property.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ConditionDescriptorsType
    {
        public List<ConditionDescriptorType> ConditionDescriptor { get; set; }
    }
}

/*
 * Models the condition rules of one category as a tree: a policy holds item conditions, each
 * condition holds descriptors, and each descriptor holds one constraint plus its allowed values.
 * Links between descriptors and values are kept as string IDs, not object references, so callers
 * must look up the matching ConditionDescriptorId or ConditionDescriptorValueId themselves. No
 * member validates or normalizes its data.
 */
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class ItemConditionPolicy
    {
        public string CategoryTreeId { get; set; }

        public string CategoryId { get; set; }

        public List<ItemCondition> ItemConditions { get; set; }
    }

    public class ItemCondition
    {
        public string ConditionId { get; set; }

        public string ConditionDescription { get; set; }

        public string ConditionHelpText { get; set; }

        public List<ConditionDescriptor> ConditionDescriptors { get; set; }
    }

    public class ConditionDescriptor
    {
        public string ConditionDescriptorId { get; set; }

        public string ConditionDescriptorName { get; set; }

        public string ConditionDescriptorHelpText { get; set; }

        public ConditionDescriptorConstraint ConditionDescriptorConstraint { get; set; }

        public List<ConditionDescriptorValue> ConditionDescriptorValues { get; set; }            
    }

    public class ConditionDescriptorConstraint
    {
        public string DefaultConditionDescriptorValueId { get; set; }

        public string Cardinality { get; set; }

        public string Mode { get; set; }

        public string Usage { get; set; }

        /// <summary>
        /// Holds IDs of other descriptors that this constraint refers to; match them against
        /// ConditionDescriptorId.
        /// </summary>
        public List<string> ApplicableToConditionDescriptorIds { get; set; }

        /// <summary>
        /// Defaults to 0 when no length is given, so 0 cannot be told apart from an absent limit.
        /// </summary>
        public int MaxLength { get; set; }
    }

    public class ConditionDescriptorValue
    {
        public string ConditionDescriptorValueId { get; set; }

        public string ConditionDescriptorValueName { get; set; }

        public List<ConditionDescriptorValueConstraint> ConditionDescriptorValueConstraints { get; set; }

        public string ConditionDescriptorValueHelpText { get; set; }

        public List<string> ConditionDescriptorValueAdditionalHelpText { get; set; }
    }

    public class ConditionDescriptorValueConstraint
    {
        public string ApplicableToConditionDescriptorId { get; set; }

        public List<string> ApplicableToConditionDescriptorValueIds { get; set; }
    }
}

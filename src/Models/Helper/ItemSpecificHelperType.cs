using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Taxonomy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace rensatro.Models.Helper
{
    /// <summary>
    /// One item specific of the item editor: its name, the values offered and those chosen. It
    /// comes from the listing (name/value list), from the category's aspects or from a condition
    /// descriptor (IsRating). A variation specific spans the variations and keeps all its values.
    /// </summary>
    public class ItemSpecificHelperType : INotifyPropertyChanged
    {
        #region Constructors

        public ItemSpecificHelperType()
        {
            Values = new List<string>();
            SelectedValues = new List<string>();
        }

        public ItemSpecificHelperType(NameValueListType nameValue, bool isVariationSpecific) : this()
        {
            SetFromNameValue(nameValue, isVariationSpecific);
        }

        #endregion

        #region Properties

        public string Name { get; set; }

        /// <summary>
        /// The values offered for selection.
        /// </summary>
        public List<string> Values { get; set; }

        public List<string> SelectedValues { get; set; }

        public bool IsSingleValue { get; set; }

        public bool IsRequired { get; set; }

        public bool IsVariationSpecific { get; set; }

        /// <summary>
        /// The specific stands for a condition descriptor (e.g. a grading) of the item condition.
        /// </summary>
        public bool IsRating { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Takes name and values of the listing's specific; the values are chosen and offered.
        /// </summary>
        public void SetFromNameValue(NameValueListType nameValue, bool isVariationSpecific = false)
        {
            Name = nameValue.Name;
            SetSelectedValues(nameValue.Value?.ToList() ?? new List<string>());

            if (isVariationSpecific)
            {
                IsVariationSpecific = true;
                IsSingleValue = false;
            }
        }

        /// <summary>
        /// Takes the category's aspect: name, offered values, required flag and cardinality. The
        /// chosen values stay.
        /// </summary>
        public void SetFromAspects(AspectType aspect)
        {
            Name = aspect.LocalizedAspectName;
            AddValues(aspect.AspectValues?.Select(x => x.LocalizedValue));

            if (aspect.AspectConstraint != null)
            {
                IsRequired = aspect.AspectConstraint.AspectRequired;
                IsSingleValue = aspect.AspectConstraint.ItemToAspectCardinality == ItemToAspectCardinalityCodeType.SINGLE;
            }
        }

        /// <summary>
        /// Takes the condition descriptor: name, offered values, required flag (usage REQUIRED)
        /// and cardinality. The chosen values stay.
        /// </summary>
        public void SetFromItemCondition(ConditionDescriptor descriptor)
        {
            Name = descriptor.ConditionDescriptorName;
            AddValues(descriptor.ConditionDescriptorValues?.Select(x => x.ConditionDescriptorValueName));
            IsRating = true;
            IsRequired = descriptor.ConditionDescriptorConstraint?.Usage == "REQUIRED";
            IsSingleValue = descriptor.ConditionDescriptorConstraint?.Cardinality == "SINGLE";
        }

        /// <summary>
        /// Chooses the given values; values not offered yet are added to the offer.
        /// </summary>
        public void SetSelectedValues(List<string> values)
        {
            SelectedValues = values;
            AddValues(values);
        }

        /// <summary>
        /// Makes a variation specific a plain specific again.
        /// </summary>
        public void ResetVariationMode()
        {
            IsVariationSpecific = false;
            UpdatePropertyChanged();
        }

        public void UpdatePropertyChanged()
        {
            // An empty name makes bindings re-read every property.
            RaisePropertyChanged("");
        }

        private void AddValues(IEnumerable<string> values)
        {
            if (values == null)
            {
                return;
            }

            foreach (var value in values)
            {
                if (!Values.Contains(value))
                {
                    Values.Add(value);
                }
            }
        }

        #endregion

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}

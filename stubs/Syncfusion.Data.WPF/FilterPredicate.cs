// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): a column filter condition.
namespace Syncfusion.Data
{
    public enum FilterType
    {
        Equals,
        Contains
    }

    public enum FilterBehavior
    {
        StronglyTyped
    }

    /// <summary>How a predicate joins the ones before it in the same column.</summary>
    public enum PredicateType
    {
        And,
        Or
    }

    public class FilterPredicate
    {
        public FilterType FilterType { get; set; }
        public object FilterValue { get; set; }
        public PredicateType PredicateType { get; set; }
        public FilterBehavior FilterBehavior { get; set; }

        /// <summary>
        /// Equals compares the value itself, then as numbers, then as text ignoring case (so an
        /// enum cell matches its name); Contains looks for the text, ignoring case.
        /// </summary>
        internal bool Matches(object value)
        {
            string text = value?.ToString() ?? string.Empty;
            string filterText = FilterValue?.ToString() ?? string.Empty;

            if (FilterType == FilterType.Contains)
            {
                return text.Contains(filterText, StringComparison.OrdinalIgnoreCase);
            }

            if (Equals(value, FilterValue))
            {
                return true;
            }
            if (value is IConvertible && FilterValue is IConvertible && double.TryParse(text, out double a) && double.TryParse(filterText, out double b))
            {
                return a == b;
            }
            return string.Equals(text, filterText, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Folds a column's predicates left to right, each joined to the result so far by its
        /// PredicateType. No predicates means every value passes.
        /// </summary>
        internal static bool MatchesAll(IList<FilterPredicate> predicates, object value)
        {
            if (predicates == null || predicates.Count == 0)
            {
                return true;
            }
            bool result = predicates[0].Matches(value);
            for (int i = 1; i < predicates.Count; i++)
            {
                result = predicates[i].PredicateType == PredicateType.Or
                    ? result || predicates[i].Matches(value)
                    : result && predicates[i].Matches(value);
            }
            return result;
        }
    }
}

namespace rensatro.Models.Ebay.Taxonomy {
	/// <summary>
	/// Specifies the characteristics of an item specific or condition descriptor (also
	/// referred to as aspects).
	/// </summary>
	public class AspectConstraint {
		/// <summary>
		/// Information on the applicability of the aspect/condition descriptor when an item
		/// belonging to this category is listed.
		/// </summary>
		public List<AspectApplicableToCodeType> AspectApplicableTo { get; set; }
		/// <summary>
		/// Represents the data type of an item aspect or condition descriptor.
		/// </summary>
		public AspectDataTypeCodeType AspectDataType { get; set; }
		/// <summary>
		/// Indicates whether this aspect is applicable for listing with variations in the
		/// specified category or not.
		/// </summary>
		public bool AspectEnabledForVariations { get; set; }
		/// <summary>
		/// Represents the measurement format of a numeric aspect or condition descriptor.
		/// </summary>
		public string AspectFormat { get; set; }
		/// <summary>
		/// The maximum number of characters that are permitted for the aspect or condition
		/// descriptor.
		/// </summary>
		public int AspectMaxLength { get; set; }
		/// <summary>
		/// The mode for the aspect or condition descriptor.
		/// </summary>
		public AspectModeCodeType AspectMode { get; set; }
		/// <summary>
		/// This flag indicates if listing an item with this aspect is required in a listing.
		/// If this field is returned as true, the listing is always considered incomplete
		/// unless this aspect is also supplied in the listing.
		/// </summary>
		public bool AspectRequired { get; set; }
		/// <summary>
		/// Indicates whether or not the aspect or condition descriptor is mandatory.
		/// </summary>
		public AspectUsageCodeType AspectUsage { get; set; }
		/// <summary>
		/// Indicates the date when data for this specific aspect will become required
		/// to complete a listing.
		/// </summary>
		public string ExpectedRequiredByDate { get; set; }
		/// <summary>
		/// Indicates whether this aspect can be specified once, be open to permutations,
		/// or whether this aspect can have multiple values.
		/// </summary>
		public ItemToAspectCardinalityCodeType ItemToAspectCardinality { get; set; }
	}
	/// <summary>
	/// Demonstrate which values can be used for this aspect.
	/// </summary>
	public class AspectValue {
		/// <summary>
		/// The localized suggested value of the aspect that a seller can supply when
		/// creating listings.
		/// </summary>
		public string LocalizedValue { get; set; }
		/// <summary>
		/// A container listing all constraints that are unique to a value in a dependent
		/// set (a combination of an aspect name and this specific value). This container
		/// is only returned by categories that define dependent sets.
		/// </summary>
		public List<ValueConstraint> ValueConstraints { get; set; }
	}
	/// <summary>
	/// A container listing all constraints that are unique to a value in a dependent
	/// set (a combination of an aspect name and this specific value). This container
	/// is only returned by categories that define dependent sets.
	/// </summary>
	public class ValueConstraint {
		/// <summary>
		/// Indicates the name of the aspect on which a specific value's usage is dependent
		/// upon.
		/// </summary>
		public string ApplicableForLocalizedAspectName { get; set; }
		/// <summary>
		/// Indicates the value of the aspect on which a specific value's usage is dependent
		/// upon.
		/// </summary>
		public List<string> ApplicableForLocalizedAspectValues { get; set; }
	}
	/// <summary>
	/// Defines the aspects that a listing can provide for items belonging to the specified
	/// category. You use these aspects (also referred to as item specifics) to identify
	/// the major characteristics of items that shoppers use to search for items. In
	/// the US, UK, Germany, and Australia marketplaces (and a few additional categories),
	/// apparel sellers must provide size aspects and MPN (manufacturer part number)
	/// or ISBN (for books) values when listing apparel items. In the US marketplace
	/// and several categories on other marketplaces, sellers must also provide the
	/// Brand aspect when listing apparel items.
	/// </summary>
	public class AspectType {
		/// <summary>
		/// Specifies the characteristics of an item specific or condition descriptor
		/// (also referred to as aspects).
		/// </summary>
		public AspectConstraint AspectConstraint { get; set; }
		/// <summary>
		/// Demonstrates which values can be used for this aspect.
		/// </summary>
		public List<AspectValue> AspectValues { get; set; }
		/// <summary>
		/// The localized version of the aspect name.
		/// </summary>
		public string LocalizedAspectName { get; set; }
		/// <summary>
		/// A container that provides a counter that indicates the number of times an
		/// aspect has been matched with an aspect value in a specified category based
		/// on prior user search activity. Applicable values are provided by each category
		/// overview, which indicates the historical relevance of each item specific and
		/// condition-descriptor aspect for the selected category.
		/// </summary>
		public RelevanceIndicator RelevanceIndicator { get; set; }
	}
	/// <summary>
	/// Specifies the level of relevancy associated with item aspects and condition
	/// descriptors. This object is returned by the getCategoryOverview method call.
	/// The higher the count value, the more relevant the item specific or condition
	/// descriptor is to the category specified.
	/// </summary>
	public class RelevanceIndicator {
		/// <summary>
		/// Provides a counter that indicates the number of times an aspect has been
		/// matched with an aspect value in a specified category based on prior user
		/// search activity. Applicable values are provided by each category overview,
		/// which indicates the historical relevance of each item specific and
		/// condition-descriptor aspect for the selected category.
		/// </summary>
		public int SearchCount { get; set; }
	}
	/// <summary>
	/// A category reference of ID and name only. It shares its simple name with CategoryType in
	/// rensatro.Models.Ebay.Account, which holds Default and Name instead, so code that imports
	/// both namespaces must qualify which one it means. Neither property has an initializer, so
	/// both stay null until they are assigned or deserialized.
	/// </summary>
	public class CategoryType {
		/// <summary>
		/// The unique identifier of an item's category.
		/// 
		/// For developers: To programmatically track an item's category, use this
		/// identifier rather than CategoryName, because category names can change
		/// and category IDs stay constant. To track category changes themselves,
		/// see the Metadata API overview.
		/// </summary>
		public string CategoryID { get; set; }
		/// <summary>
		/// The human-readable name of an item's category, for display in Listing tools.
		/// For developers: do not use CategoryName in your code... it can change. Use
		/// CategoryID instead. For developer details on tracking category changes, see
		/// the Metadata API overview.
		/// </summary>
		public string CategoryName { get; set; }
	}
	/// <summary>
	/// One entry of a category suggestion result. Relevancy is kept as a plain string, not an enum,
	/// so comparisons against HIGH, MEDIUM or LOW are text comparisons and must match the case
	/// exactly. CategoryTreeNodeLevel counts from 0 at the root, so a suggestion at level 3 would
	/// normally have ancestors at levels 0 to 2. CategoryTreeNodeAncestors has no initializer and
	/// is null, not empty, when it is absent from the data, so callers must check for null before
	/// iterating it.
	/// </summary>
	public class CategorySuggestionType {
		/// <summary>
		/// Identifies the suggested category. See Category for more information.
		/// </summary>
		public CategoryType Category { get; set; }
		/// <summary>
		/// Identifies the ancestors of the suggested category back to the root of the
		/// category tree.
		/// </summary>
		public List<AncestorReference> CategoryTreeNodeAncestors { get; set; }
		/// <summary>
		/// Indicates the level (0 being the root) of the suggested category in the category
		/// tree.
		/// </summary>
		public int CategoryTreeNodeLevel { get; set; }
		/// <summary>
		/// Indicates how strongly this suggestion matches the terms used in q. Appears
		/// only if a search term was passed in using the q parameter.
		/// 
		/// The values for this field are:
		/// 
		/// HIGH -  Indicates the highest level of suggestion confidence for a category.
		/// MEDIUM -  Indicates an intermediate level of suggestion confidence for a category.
		/// LOW -  Indicates the least level of suggestion confidence for a category, which
		/// includes suggestions with no confidence at all.
		/// </summary>
		public string Relevancy { get; set; }
	}
	/// <summary>
	/// The category name and ID of the ancestors of the suggested category, back to
	/// the root of the category tree.
	/// </summary>
	public class AncestorReference {
		/// <summary>
		/// The unique identifier of the ancestor category. See Category.categoryId for
		/// more information.
		/// </summary>
		public string CategoryID { get; set; }
		/// <summary>
		/// The human-readable name for the ancestor category. See Category.categoryName
		/// for more information.
		/// </summary>
		public string CategoryName { get; set; }
		/// <summary>
		/// The URI used to get this particular ancestor category.
		/// </summary>
		public string CategorySubtreeNodeHref { get; set; }
		/// <summary>
		/// The level of this ancestor category. A level of 0 indicates the root of the
		/// category tree.
		/// </summary>
		public int CategoryTreeNodeLevel { get; set; }
	}
}

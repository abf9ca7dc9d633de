namespace rensatro.Models.Ebay.Taxonomy {
	/// <summary>
	/// Whether an aspect takes one value or several.
	/// </summary>
	public enum ItemToAspectCardinalityCodeType {
		MULTI,
		SINGLE
	}
}

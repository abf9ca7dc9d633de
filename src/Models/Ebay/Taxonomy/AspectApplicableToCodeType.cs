namespace rensatro.Models.Ebay.Taxonomy {
	/// <summary>
	/// Whether an aspect applies to the item or to the product.
	/// </summary>
	public enum AspectApplicableToCodeType {
		ITEM,
		PRODUCT
	}
}

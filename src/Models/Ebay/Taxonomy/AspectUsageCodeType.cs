namespace rensatro.Models.Ebay.Taxonomy {
	/// <summary>
	/// Whether supplying an aspect is recommended or optional.
	/// </summary>
	public enum AspectUsageCodeType {
		OPTIONAL,
		RECOMMENDED
	}
}

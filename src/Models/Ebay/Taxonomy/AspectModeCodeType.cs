namespace rensatro.Models.Ebay.Taxonomy {
	/// <summary>
	/// Whether an aspect takes free text or only one of its listed values.
	/// </summary>
	public enum AspectModeCodeType {
		FREE_TEXT,
		SELECTION_ONLY
	}
}

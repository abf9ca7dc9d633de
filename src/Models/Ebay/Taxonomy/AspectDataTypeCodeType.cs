namespace rensatro.Models.Ebay.Taxonomy {
	/// <summary>
	/// The data type of an aspect's values.
	/// </summary>
	public enum AspectDataTypeCodeType {
		DATE,
		NUMBER,
		STRING,
		STRING_ARRAY
	}
}

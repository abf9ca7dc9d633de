namespace rensatro.Models.Ebay.Account {
	/// <summary>
	/// One seller rate table. Its RateTableId is the kind of value a ShippingOption.RateTableId
	/// refers to. CountryCode and Locality together narrow down where the table applies.
	/// </summary>
	public class RateTableType {
		/// <summary>
		/// This field indicates the value of the ID of the rate table assigned to a
		/// fulfillment policy.
		/// </summary>
		public string RateTableId { get; set; }
    /// <summary>
    /// The two-letter ISO 3166-1 code for the country in which the rate table is
    /// assigned to be used. Use the method getRateTableCountries to get the countries
    /// in which the seller has created rate tables.
    /// </summary>
    public string CountryCode { get; set; }
    /// <summary>
    /// The name of the rate table.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// The locality of the rate table, which further identifies the rate table country
    /// code.
    /// </summary>
    public string Locality { get; set; }
  }
}

namespace rensatro.Models.Ebay.Account {
  /// <summary>
  /// How the costs of a shipping option are determined. CALCULATED is 0.
  /// </summary>
  public enum ShippingCostTypeCode {
    CALCULATED,
    FLAT_RATE,
    NOT_SPECIFIED
  }
}

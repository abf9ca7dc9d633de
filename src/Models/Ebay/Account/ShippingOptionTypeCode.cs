namespace rensatro.Models.Ebay.Account {
  /// <summary>
  /// Whether a shipping option is for domestic or international buyers. DOMESTIC is 0.
  /// </summary>
  public enum ShippingOptionTypeCode {
    DOMESTIC,
    INTERNATIONAL
  }
}

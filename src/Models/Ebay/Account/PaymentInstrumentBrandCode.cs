namespace rensatro.Models.Ebay.Account {
  /// <summary>
  /// Credit card brands a payment policy accepts.
  /// </summary>
  public enum PaymentInstrumentBrandCode {
    AMERICAN_EXPRESS,
    DISCOVER,
    MASTERCARD,
    VISA
  }
}

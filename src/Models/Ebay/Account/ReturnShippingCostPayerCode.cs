namespace rensatro.Models.Ebay.Account {
  /// <summary>
  /// Who pays the return shipping. BUYER is 0.
  /// </summary>
  public enum ReturnShippingCostPayerCode {
    BUYER,
    SELLER
  }
}

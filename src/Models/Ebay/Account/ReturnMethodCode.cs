namespace rensatro.Models.Ebay.Account {
  /// <summary>
  /// How a buyer returns an item: for an exchange or a replacement.
  /// </summary>
  public enum ReturnMethodCode {
    EXCHANGE,
    REPLACEMENT
  }
}

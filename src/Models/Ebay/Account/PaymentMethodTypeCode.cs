namespace rensatro.Models.Ebay.Account {
  /// <summary>
  /// Payment methods of a payment policy. CASH_IN_PERSON is 0, so an unset method reads as cash
  /// in person.
  /// </summary>
  public enum PaymentMethodTypeCode {
    CASH_IN_PERSON,
    CASH_ON_DELIVERY,
    CASH_ON_PICKUP,
    CREDIT_CARD,
    CUSTOM,
    ESCROW,
    INTEGRATED_MERCHANT_CREDIT_CARD,
    LOAN_CHECK,
    MONEY_ORDER,
    PAISA_PAY,
    PAISA_PAY_ESCROW,
    PAISA_PAY_ESCROW_EMI,
    PAYPAL,
    PERSONAL_CHECK,
    VIRTUAL_CHECK
  }
}

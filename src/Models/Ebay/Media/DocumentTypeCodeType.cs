namespace rensatro.Models.Ebay.Media {
  /// <summary>
  /// The kind of a document resource.
  /// </summary>
  public enum DocumentTypeCodeType {
    DECLARATION_OF_CONFORMITY,
    INSTALLATION_INSTRUCTIONS,
    INSTRUCTIONS_FOR_USE,
    SAFETY_DATA_SHEET,
    TROUBLE_SHOOTING_GUIDE,
    USER_GUIDE_OR_MANUAL
  }
}

namespace rensatro.Models.Ebay.Media {
  /// <summary>
  /// The status of a document resource.
  /// </summary>
  public enum DocumentStatusCodeType {
    ACCEPTED,
    EXPIRED,
    PENDING_UPLOAD,
    REJECTED,
    SUBMITTED
  }
}

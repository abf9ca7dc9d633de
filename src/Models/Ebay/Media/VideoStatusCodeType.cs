namespace rensatro.Models.Ebay.Media {
  /// <summary>
  /// The processing status of a video.
  /// </summary>
  public enum VideoStatusCodeType {
    BLOCKED,
    LIVE,
    PENDING_UPLOAD,
    PROCESSING,
    PROCESSING_FAILED
  }
}

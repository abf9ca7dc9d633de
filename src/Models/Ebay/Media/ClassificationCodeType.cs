namespace rensatro.Models.Ebay.Media {
  /// <summary>
  /// The classification of a video.
  /// </summary>
  public enum ClassificationCodeType {
    ITEM
  }
}

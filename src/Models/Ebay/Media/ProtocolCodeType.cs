namespace rensatro.Models.Ebay.Media {
  /// <summary>
  /// The streaming protocol of a video play URL.
  /// </summary>
  public enum ProtocolCodeType {
    HLS
  }
}

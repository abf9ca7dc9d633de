namespace rensatro.Models.Ebay.Media {
  /// <summary>
  /// Defines the fields in the response for the getVideo method. This type is also
  /// seen in the getVideos and createVideo response.
  /// </summary>
  public class VideoDetailsType {
    /// <summary>
    /// A unique eBay-generated identifier for a video resource. This identifier is 
    /// generated when a video is uploaded through the uploadVideo method. Once you 
    /// have a video ID, you can then use the other methods of the Media API to view or 
    /// manage various attributes of a video.
    /// </summary>
    public string VideoID { get; set; }
    /// <summary>
    /// The title of a video.
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// A brief description of a video.
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// The size (in finite set of units) of a video.
    /// </summary>
    public int Size { get; set; }
    /// <summary>
    /// The processing status of a video.
    /// </summary>
    public VideoStatusCodeType Status { get; set; }
    /// <summary>
    /// The processing status message of the video.
    /// </summary>
    public string StatusMessage { get; set; }
    /// <summary>
    /// The classification field indicates whether a video will be available as a resource 
    /// for any seller by searching through the getVideos method or is linked to a specific 
    /// eBay seller. This field can take the following values: LEGACY—Available for any 
    /// seller to get all resources associated with a video SELLER—Available to an eBay 
    /// seller only to search and get all resources associated with the video
    /// </summary>
    public List<ClassificationCodeType> Classification { get; set; }
    /// <summary>
    /// The expiration date of a video.
    /// </summary>
    public DateTime ExpirationDate { get; set; }
    /// <summary>
    /// The URL of the video thumbnail image.
    /// </summary>
    public ImageType Thumbnail { get; set; }
    /// <summary>
    /// The video play URL (movie container). The URL is returned only if you set the playURLOptionFlag
    /// to true in the getVideo, getVideos, or createVideo request URIs.
    /// </summary>
    public List<PlayType> PlayLists { get; set; }
    /// <summary>
    /// A link to upload the video. The value of this field is expected to be used by the
    /// client (application) to upload the video. For the URI to work, the header 
    /// 'Content-Type: application/octet-stream' must be added to the actual request. 
    /// A successful request will have the 200 OK status response code.
    /// </summary>
    public string UploadPath { get; set; }
  }
  /// <summary>
  /// Defines the structure of an image in the image array.
  /// </summary>
  public class ImageType {
    /// <summary>
    /// The ULR of a specific image in the image array.
    /// </summary>
    public string ImageURL { get; set; }
  }
  /// <summary>
  /// One playable container of a video, pairing a protocol with its URL. A video can carry several
  /// of these in VideoDetailsType.PlayLists, one for each protocol. That list is null unless play
  /// URLs were requested, so a null PlayLists does not mean the video has no playable form.
  /// </summary>
  public class PlayType {
    /// <summary>
    /// Defines the protocol information of a containers type.
    /// </summary>
    public ProtocolCodeType Protocol { get; set; }
    /// <summary>
    /// Defines the URL of the video container.
    /// </summary>
    public string PlayURL { get; set; }
  }
}

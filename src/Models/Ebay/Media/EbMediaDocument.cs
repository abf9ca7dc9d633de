namespace rensatro.Models.Ebay.Media {
  /// <summary>
  /// This type defines the fields that can be populated for a specific image resource.
  /// </summary>
  public class Document {
    /// <summary>
    /// A unique eBay-generated identifier for a document resource.
    /// </summary>
    public string DocumentID { get; set; }
    /// <summary>
    /// Define the metadata for the document, such as the image name, size, and format.
    /// </summary>
    public DocumentMetadataType DocumentMetadata { get; set; }
    /// <summary>
    /// The document status is always set returned as DOCUMENT_ACTIVE.
    /// </summary>
    public DocumentStatusCodeType DocumentStatus { get; set; }
    /// <summary>
    /// The document type is always returned as IMAGE.
    /// </summary>
    public DocumentTypeCodeType DocumentType { get; set; }
    /// <summary>
    /// This container defines the array of languages that can be used with this image.
    /// </summary>
    public List<string> Languages { get; set; }
    /// <summary>
    /// This field sets the path to an image in the Media API repository.
    /// </summary>
    public string? Path { get; set; }
    /// <summary>
    /// Builds the public document link from DocumentID. With a null DocumentID it returns at once
    /// and leaves any earlier Path value as it was.
    /// </summary>
    public void InitPath() {
      if (DocumentID == null) return;
      Path = "https://docs.ebay.com/document/" + DocumentID;
      // The production host is assigned first and is replaced only when App.Production is
      // ProductionCode.DEV. Every other value of App.Production keeps the production link.
      if (App.Production == ProductionCode.DEV) Path = "https://docs.sandbox.ebay.com/document/" + DocumentID;
    }
  }
  /// <summary>
  /// Define the metadata for the document, such as the image name, size, and format.
  /// </summary>
  public class DocumentMetadataType {
    /// <summary>
    /// The name of the image file.
    /// </summary>
    public string FileName { get; set; }
    /// <summary>
    /// The file size of the image in bytes.
    /// </summary>
    public string FileSize { get; set; }
    /// <summary>
    /// The format of the image file. The supported values are IMAGE_JPEG and IMAGE_PNG.
    /// </summary>
    public string FileType { get; set; }
  }
}

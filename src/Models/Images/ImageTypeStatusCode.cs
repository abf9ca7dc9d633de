/*
 * Image storage states; None is 0, so an image whose status is never set reads as None.
 */
namespace rensatro.Models.Images
{
    public enum ImageTypeStatusCode
    {
        None,
        Local,
        UploadedOnEbay,
        UploadedOnExternalHost,
        Base64Image,
        BlobImage
    }

}

using rensatro.Services;
using rensatro.Services.Utils;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace rensatro.Models.Images
{
    /// <summary>
    /// A picture of the item editor. Source is a file path or web address (String) or the picture
    /// bytes (Binary); the status says where the picture lives. BitmapImageSource is the picture
    /// for display, decoded at ImageWidth pixels (0 keeps the full size).
    /// </summary>
    public class ImageType
    {
        #region Constructors

        public ImageType(string source, int imgWidth = 30)
        {
            this.Id = Guid.NewGuid().ToString();
            this.Source = source;
            this.ImageWidth = imgWidth;
            this.InitImageDetails();
            this.InitBitmapSource();
        }

        public ImageType(byte[] source, int imgWidth = 30)
        {
            this.Id = Guid.NewGuid().ToString();
            this.Source = source;
            this.ImageWidth = imgWidth;
            this.InitImageDetails();
            this.InitBitmapSource();
        }

        #endregion

        #region Properties

        public string Id { get; set; }

        public string Name { get; set; }

        public object Source { get; set; }

        public ImageSourceTypeCode SourceType { get; set; }

        public ImageTypeStatusCode ImageStatus { get; set; }

        /// <summary>
        /// The picture is at a web address (eBay or another host).
        /// </summary>
        public bool IsHosted { get; set; }

        /// <summary>
        /// The picture is a file on this computer or bytes held by the program.
        /// </summary>
        public bool IsLocal { get; set; }

        public int ImageWidth { get; set; }

        public BitmapImage BitmapImageSource { get; private set; }

        public string ErrorMessage { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets source type, status, hosted/local flags and name from Source.
        /// </summary>
        public void InitImageDetails()
        {
            if (this.Source is byte[])
            {
                this.SourceType = ImageSourceTypeCode.Binary;
                this.ImageStatus = ImageTypeStatusCode.BlobImage;
                this.IsHosted = false;
                this.IsLocal = true;
                return;
            }

            string source = this.Source?.ToString() ?? string.Empty;
            this.SourceType = ImageSourceTypeCode.String;

            if (Uri.TryCreate(source, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                this.ImageStatus = uri.Host.EndsWith("ebayimg.com") ? ImageTypeStatusCode.UploadedOnEbay : ImageTypeStatusCode.UploadedOnExternalHost;
                this.IsHosted = true;
                this.IsLocal = false;
                this.Name = Path.GetFileName(uri.AbsolutePath);
            }
            else
            {
                this.ImageStatus = ImageTypeStatusCode.Local;
                this.IsHosted = false;
                this.IsLocal = true;
                this.Name = Path.GetFileName(source);
            }
        }

        /// <summary>
        /// Builds the display picture from Source. A picture that cannot be read leaves
        /// BitmapImageSource null and sets the error message.
        /// </summary>
        public void InitBitmapSource()
        {
            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;

                if (this.ImageWidth > 0)
                {
                    bitmap.DecodePixelWidth = this.ImageWidth;
                }

                if (this.Source is byte[] bytes)
                {
                    bitmap.StreamSource = new MemoryStream(bytes);
                }
                else
                {
                    bitmap.UriSource = new Uri(this.Source.ToString(), UriKind.Absolute);
                }

                bitmap.EndInit();
                this.BitmapImageSource = bitmap;
                this.SetErrorMessage(null);
            }
            catch (Exception ex)
            {
                this.BitmapImageSource = null;
                this.SetErrorMessage(ex.Message);
            }
        }

        public void SetErrorMessage(string message)
        {
            this.ErrorMessage = message;
        }

        /// <summary>
        /// The bytes to upload: a local file compressed, or the held bytes. Hosted pictures have
        /// none (null).
        /// </summary>
        public async Task<byte[]> GetCompressedImages()
        {
            switch (this.ImageStatus)
            {
                case ImageTypeStatusCode.Local:
                    return await ImageService.GetCompressedImage(this.Source.ToString());
                case ImageTypeStatusCode.BlobImage:
                    return (byte[])this.Source;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The address of the largest size of a hosted picture.
        /// </summary>
        public string GetLargeEbayImagePath()
        {
            return Utilities.EnlargeEbayImageURL(this.Source?.ToString());
        }

        #endregion
    }
}

/*
 * Uploads a list of images for an eBay listing and updates each ImageType in place. Images already
 * hosted elsewhere are skipped, images hosted at ApiClient.DataAPIURL are sent by URL, and the
 * rest are compressed and posted as bytes. Each success replaces Source with the returned URL and
 * marks the image uploaded. The loop stops at the first image that fails, and the response wraps
 * the same list that was passed in.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Exceptions;
using rensatro.Models.Images;
using rensatro.Services.Data;

namespace rensatro.Services.Http.Ebay.Request;

public class UploadSiteHostedPicturesRequest : EbayApiRequest
{
    public List<ImageType> Images { get; set; }

    public UploadSiteHostedPicturesResponse ApiResponse { get; set; }

    public UploadSiteHostedPicturesRequest(RequestContext context)
    {
        this.Context = context;
        // The Trading call name is set here in the constructor, not in Execute.
        this.Context.SetApi(EbayAPICodeType.Trading, "UploadSiteHostedPictureURL");
    }

    public async Task<UploadSiteHostedPicturesResponse> Execute(List<ImageType> images)
    {
        this.Images = images;
        if (!images.Any())
        {
            return new UploadSiteHostedPicturesResponse { Images = this.Images };
        }

        // One request object per kind is built before the loop and reused, and each pass only
        // replaces its Content.
        RequestResource byteUploadReq = new RequestResource(APIHostCodeType.MainAPI, "/v2/ebay/api/trading/images")
        {
            Method = HttpMethod.POST,
            FileDetails = new FileContentDetails()
        };

        RequestResource dwbHostedReq = new RequestResource(APIHostCodeType.MainAPI, "/v2/ebay/api/trading", this.Context)
        {
            Method = HttpMethod.POST,
        };

        foreach (var image in this.Images)
        {
            bool isRensatroHostedImage = false;
            if (image.IsHosted)
            {
                // A hosted image counts as one to re-host only when its Source contains
                // DataAPIURL; any other hosted image is left as it is.
                isRensatroHostedImage = image.Source.ToString().Contains(ApiClient.DataAPIURL);
                if (!isRensatroHostedImage)
                {
                    continue;
                }
            }

            try
            {
                if (isRensatroHostedImage)
                {
                    this.Context.Content = new { Url = image.Source.ToString() };
                    Tuple<bool, UploadFileResponseType> resp = await ApiClient.SendRequest<UploadFileResponseType>(dwbHostedReq, CancelRequest?.Token ?? CancellationToken.None);
                    image.Source = resp.Item2.URL;
                }
                else
                {
                    // A null byte array skips the image with no error message and does not stop
                    // the loop, since the check below is never reached.
                    byte[] bytes = await image.GetCompressedImages();
                    if (bytes == null)
                    {
                        continue;
                    }

                    byteUploadReq.Content = bytes;
                    Tuple<bool, UploadFileResponseType> resp = await ApiClient.SendRequest<UploadFileResponseType>(byteUploadReq, CancelRequest?.Token ?? CancellationToken.None);
                    image.Source = resp.Item2.URL;
                }

                image.ImageStatus = ImageTypeStatusCode.UploadedOnEbay;
                image.SetErrorMessage(null);
                image.SourceType = ImageSourceTypeCode.String;
                image.IsHosted = true;
                image.IsLocal = false;
            }
            catch (RensatroException ex)
            {
                image.SetErrorMessage(ManageData.FindResource("ebayerror") + ": " + ex.Error.ErrorMessage);
            }
            catch (Exception ex)
            {
                image.SetErrorMessage(ManageData.FindResource("error") + ": " + ex.Message);
            }

            // After a failure the loop ends: with images A, B and C where B fails, A is uploaded,
            // B carries the error and C is not tried.
            if (image.ImageStatus != ImageTypeStatusCode.UploadedOnEbay)
            {
                break;
            }
        }



        return new UploadSiteHostedPicturesResponse { Images = this.Images };
    }
}

public class UploadSiteHostedPicturesResponse : EbayApiResponse
{
    public List<ImageType> Images { get; set; }
}

namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// None is 0; PictureDetailsType sets SuperSize in its constructor instead.
    /// </summary>
    public enum PhotoDisplayCodeType
    {
        None,
        SlideShow,
        SuperSize,
        PicturePack,
        SiteHostedPictureShow,
        VendorHostedPictureShow,
        SuperSizePictureShow
    }

}

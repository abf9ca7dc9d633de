namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// EPS is 0, so an unset picture source reads as eBay Picture Services.
    /// </summary>
    public enum PictureSourceCodeType
    {
        EPS,
        PictureManager,
        Vendor
    }

}

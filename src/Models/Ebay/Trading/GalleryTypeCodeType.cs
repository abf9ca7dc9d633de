namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// None is 0, so an unset gallery type reads as None.
    /// </summary>
    public enum GalleryTypeCodeType
    {
        None,
        Featured,
        Gallery,
        Plus
    }

}

/*
 * Same members in the same order as CatalogSearchCodeType, so casting between them keeps each
 * name.
 */
namespace rensatro.Services.Http.Ebay.Request
{
    public enum CatalogGetProductCodeType
    {
        Query,
        MPN,
        GTIN,
        CategoryIds
    }
}

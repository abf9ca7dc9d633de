/*
 * Search criteria Query 0, MPN 1, GTIN 2 and CategoryIds 3; Query is the default value.
 */
namespace rensatro.Services.Http.Ebay.Request
{
    public enum CatalogSearchCodeType
    {
        Query,
        MPN,
        GTIN,
        CategoryIds
    }

}

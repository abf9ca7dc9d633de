/*
 * eBay API families numbered from Trading at 0 to Negotiation at 10; Trading is the default value.
 */
namespace rensatro.Services.Http.Ebay.Request
{
    public enum EbayAPICodeType
    {
        Trading,
        Account,
        Catalog,
        BusinessPolicies,
        PostOrder,
        ProductMetadata,
        Marketing,
        Media,
        Taxonomy,
        Metadata,
        Negotiation
    }

}

/*
 * Seller business kinds; Private is 0 and so the default value, while Undefined is 2.
 */
namespace rensatro.Models.Ebay.Trading
{
    public enum SellerBusinessCodeType
    {
        Private,
        Commercial,
        Undefined
    }

}

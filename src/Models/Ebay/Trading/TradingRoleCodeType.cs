/*
 * The two trading roles; Buyer is 0 and therefore the default value, and Seller is 1.
 */
namespace rensatro.Models.Ebay.Trading
{
    public enum TradingRoleCodeType
    {
        Buyer,
        Seller
    }

}

/*
 * Seller levels from Bronze at 0 to Titanium at 4, with None last at 5, so an unset value reads as
 * Bronze, not None.
 */
namespace rensatro.Models.Ebay.Trading
{
    public enum SellerLevelCodeType
    {
        Bronze,
        Silver,
        Gold,
        Platinum,
        Titanium,
        None
    }

}

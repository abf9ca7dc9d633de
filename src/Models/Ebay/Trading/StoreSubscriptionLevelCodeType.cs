/*
 * Store subscription levels; Close is 0 and so the default value, followed by Basic, Featured and
 * Anchor.
 */
namespace rensatro.Models.Ebay.Trading
{
    public enum StoreSubscriptionLevelCodeType
    {
        Close,
        Basic,
        Featured,
        Anchor
    }

}

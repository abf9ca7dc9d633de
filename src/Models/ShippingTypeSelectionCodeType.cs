/*
 * Shipping choice of a listing; None is 0, the unset default.
 */
namespace rensatro.Models
{
    public enum ShippingTypeSelectionCodeType
    {
        None,
        Flat,
        Calculated,
        PickupOnly
    }
}

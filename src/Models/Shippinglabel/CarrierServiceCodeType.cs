/*
 * Carrier service options as plain constants numbered 0 to 24, with PREFERRED_NEIGHBOUR at 0 as
 * the default value; they are not flag bits, so ORing PREFERRED_LOCATION (1) with
 * VISUAL_CHECK_OF_AGE (2) gives 3, which is NAMED_PERSON_ONLY.
 */
namespace rensatro.Models.Shippinglabel
{
    public enum CarrierServiceCodeType
    {
        PREFERRED_NEIGHBOUR,
        PREFERRED_LOCATION,
        VISUAL_CHECK_OF_AGE,
        NAMED_PERSON_ONLY,
        IDENT_CHECK,
        PREFERRED_DAY,
        NO_NEIGHBOUR_DELIVERY,
        ADDITIONAL_INSURANCE,
        BULKY_GOODS,
        CASH_ON_DELIVERY,
        PACKAGING_RETURN,
        PARCEL_OUTLET_ROUTING,
        FLEX_DELIVERY,
        NEXT_DAY,
        SHOP_RETURN,
        SHOP_DELIVERY,
        IDENT_PIN,
        SATURDAY_DELIVERY,
        NO_SHIPMENT_REDIRECTION,
        NO_SHOP_AUTHORIZATION,
        HAZARDOUS_GOODS,
        FRAGILE,
        PREMIUM,
        PICKUP,
        SIGNATURE
    }

}

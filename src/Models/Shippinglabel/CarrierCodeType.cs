/*
 * Carriers numbered from DHL at 0 to NONE at 8, so an unset value reads as DHL, not NONE.
 */
namespace rensatro.Models.Shippinglabel
{
    public enum CarrierCodeType
    {
        DHL,
        DP,
        DPD,
        GLS,
        HERMES,
        UPS,
        POST_AT,
        DHL_EXPRESS,
        NONE
    }

}

/*
 * Shipping cost modes numbered 0 to 7; Flat is 0, so an unset value reads as Flat rather than
 * NotSpecified.
 */
namespace rensatro.Models.Ebay.Trading
{
    public enum ShippingTypeCodeType
    {
        Flat,
        Calculated,
        Freight,
        Free,
        NotSpecified,
        FlatDomesticCalculatedInternational,
        CalculatedDomesticFlatInternational,
        FreightFlat
    }

}

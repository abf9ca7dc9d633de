/*
 * Package types for ShipPackageDetailsType.ShippingPackage, from letters and envelopes through
 * pallets, vehicles and carrier boxes. The numbers follow declaration order, so values stored as
 * integers depend on this order staying fixed.
 */
namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// None is 0, so an unset package type reads as None.
    /// </summary>
    public enum ShippingPackageCodeType
    {
        None,
        Letter,
        LargeEnvelope,
        USPSLargePack,
        VeryLargePack,
        ExtraLargePack,
        UPSLetter,
        USPSFlatRateEnvelope,
        PackageThickEnvelope,
        Roll,
        Europallet,
        OneWayPallet,
        BulkyGoods,
        Furniture,
        Cars,
        Motorbikes,
        Caravan,
        IndustryVehicles,
        ParcelOrPaddedEnvelope,
        SmallCanadaPostBox,
        MediumCanadaPostBox,
        LargeCanadaPostBox,
        SmallCanadaPostBubbleMailer,
        MediumCanadaPostBubbleMailer,
        LargeCanadaPostBubbleMailer,
        PaddedBags,
        ToughBags,
        ExpandableToughBags,
        MailingBoxes,
        /// <summary>
        /// Last member; new entries go after it so that earlier numbers do not shift.
        /// </summary>
        Winepak
    }

}

/*
 * Plain data holder pairing a minimum quantity with a discount percentage.
 */
namespace rensatro.Views.Promotion
{
    public class VolumeDiscountRuleHelper
    {
        public int MinQuantity { get; set; }
        public int DiscountInPercent { get; set; }

    }
}

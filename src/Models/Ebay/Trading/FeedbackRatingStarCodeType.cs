namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// None is 0. The other names are star colours, with a Shooting suffix for the higher levels.
    /// </summary>
    public enum FeedbackRatingStarCodeType
    {
        None,
        Yellow,
        Blue,
        Turquoise,
        Purple,
        Red,
        Green,
        YellowShooting,
        TurquoiseShooting,
        PurpleShooting,
        RedShooting,
        SilverShooting,
        GreenShooting
    }

}

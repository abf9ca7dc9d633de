namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Pending is 0, so an unset status reads as Pending.
    /// </summary>
    public enum BestOfferStatusCodeType
    {
        Pending,
        Accepted,
        Declined,
        Expired,
        Retracted,
        AdminEnded,
        Active,
        Countered,
        All,
        PendingBuyerPayment,
        PendingBuyerConfirmation
    }

}

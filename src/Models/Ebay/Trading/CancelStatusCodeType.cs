namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Invalid is 0, so an unset cancel status reads as Invalid, not NotApplicable.
    /// </summary>
    public enum CancelStatusCodeType
    {
        Invalid,
        NotApplicable,
        CancelRequested,
        CancelPending,
        CancelRejected,
        CancelClosedWithRefund,
        CancelClosedNoRefund,
        CancelClosedUnknownRefund,
        CancelClosedForCommitment,
        CancelComplete,
        CancelFailed
    }

}

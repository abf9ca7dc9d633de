namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Invalid is 0, so an unset inquiry status reads as Invalid, not NotApplicable.
    /// </summary>
    public enum InquiryStatusCodeType
    {
        Invalid,
        NotApplicable,
        TrackInquiryPendingBuyerResponse,
        TrackInquiryPendingSellerResponse,
        TrackInquiryClosedWithRefund,
        TrackInquiryClosedNoRefund,
        TrackInquiryEscalatedPendingBuyer,
        TrackInquiryEscalatedPendingSeller,
        TrackInquiryEscalatedPendingCS,
        TrackInquiryEscalatedClosedWithRefund,
        TrackInquiryEscalatedClosedNoRefund
    }

}

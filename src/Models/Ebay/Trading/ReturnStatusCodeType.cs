/*
 * Return states as named constants numbered from 0 in declaration order, so Invalid is 0 and is
 * the value any unset field of this type holds.
 */
namespace rensatro.Models.Ebay.Trading
{
    public enum ReturnStatusCodeType
    {
        Invalid,
        NotApplicable,
        ReturnRequestPendingApproval,
        ReturnRequestRejected,
        ReturnOpen,
        ReturnShipped,
        ReturnDelivered,
        ReturnClosedWithRefund,
        ReturnClosedEscalated,
        ReturnClosedNoRefund,
        /// <summary>
        /// ReturnEscalatedPendingBuyer is 10; inserting a member above it shifts this number and
        /// every later one.
        /// </summary>
        ReturnEscalatedPendingBuyer,
        ReturnEscalatedPendingSeller,
        ReturnEscalatedPendingCS,
        ReturnEscalatedClosedWithRefund,
        ReturnEscalatedClosedNoRefund,
        ReturnEscalated,
        ReturnRequestPending,
        ReturnRequestClosedWithRefund,
        ReturnRequestClosedNoRefund
    }

}

/*
 * Plain data holders for product-return records: how a return was opened, refund amounts, the next
 * response due, escalation eligibility, offered actions, policy and status flags, and a full
 * detail record with item, parties, history, refund breakdown, shipments and close info. Each
 * class is marked [Serializable] and has only public get/set auto-properties with no logic, so
 * whatever builds or deserializes an instance fills it and callers read it. Objects nest by
 * reference: ReturnDetailResponse holds a summary and a ReturnDetailType, which holds
 * ReturnItemDetail, ContactAddress, ReturnResponseHistoryType, RefundInfo, ShipmentType and
 * ReturnCloseInfoType. Reference-typed members stay null until assigned, while int and bool
 * members start at 0 and false.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ReturnCreationInfoType
    {
        public ReturnItemType Item { get; set; }

        public string Type { get; set; }

        public string Reason { get; set; }

        public TextModel Comments { get; set; }

        public PostOrderDateType CreationDate { get; set; }
    }

    [Serializable]
    public class ReturnItemType
    {
        public string ItemId { get; set; }

        public string TransactionId { get; set; }

        /// <summary>
        /// An int defaults to 0, so a quantity that was never set reads as 0, not null.
        /// </summary>
        public int ReturnQuantity { get; set; }

        public string ItemTitle { get; set; }
    }

    [Serializable]
    public class TextModel
    {
        public string Content { get; set; }
    }

    [Serializable]
    public class TotalRefundAmountType
    {
        public PostOrderAmountType EstimatedRefundAmount { get; set; }

        public PostOrderAmountType ActualRefundAmount { get; set; }
    }

    [Serializable]
    public class ReturnResponseDueType
    {
        public string ActivityDue { get; set; }

        public PostOrderDateType RespondByDate { get; set; }
    }

    [Serializable]
    public class EscalationInfo
    {
        public EscalationEligibilityInfo BuyerEscalationEligibilityInfo { get; set; }

        public EscalationEligibilityInfo SellerEscalationEligibilityInfo { get; set; }

        public string CaseId { get; set; }
    }

    [Serializable]
    public class EscalationEligibilityInfo
    {
        public PostOrderDateType StartTime { get; set; }

        public PostOrderDateType EndTime { get; set; }

        public bool Eligible { get; set; }

    }

    [Serializable]
    public class AvailableOptionType
    {
        public string ActionType { get; set; }

        public string ActionURL { get; set; }
    }

    [Serializable]
    public class ReturnPolicy
    {
        public bool MultipleReturnAddresses { get; set; }

        public bool RMArequired { get; set; }
    }

    [Serializable]
    public class Flags
    {
        public bool LessThanAFullRefundIssued { get; set; }
        
        public bool EscalateAvableForBuyer { get; set; }
        
        public bool PartialRefundFromNonPayPal { get; set; }
        
        public bool MultipleReturnAddress { get; set; }
        
        public bool HolidayReturn { get; set; }
        
        public bool ReplacementLabelPrinted { get; set; }
        
        public bool EnterpriseReturn { get; set; }
        
        public bool IsExternalClaimOpened { get; set; }
        
        public bool IseBayGarantee { get; set; }
        
        public bool AutoApprovalRuleTriggered { get; set; }
        
        public bool AutoRouteRuleTriggered { get; set; }
        
        public bool CanSellerDeclineReturn { get; set; }
        
        public bool SendMessageAvailable { get; set; }
        
        public bool HasSellerReportedBuyer { get; set; }
        
        public bool SmirEnded { get; set; }
        
        public bool IsGeo { get; set; }
        
        public bool NotifyAutoRefund { get; set; }
        
        public bool EnableCalendarDays { get; set; }
        
        public bool BuyerShipmentDue { get; set; }
        
        public bool IsEbayPlusTxn { get; set; }
        
        public bool LessThanAFullRefundAvailable { get; set; }
        
        public bool RmaRequired { get; set; }
        
        public bool TriggerByDispositionRule { get; set; }
        
        public bool ShippingLabelAvailable { get; set; }
        
        public bool WithinReturnWindow { get; set; }
        
        public bool IsDownloadLabelAvailable { get; set; }
        
        public bool PurchaseLabelAvailable { get; set; }
        
        public bool PostTransactionRtn { get; set; }
        
        public bool IsSellerProvideOwnLabel { get; set; }
        
        public bool IsGSP { get; set; }
        
        public bool CanSellerUploadLabel { get; set; }
        
        public bool AutoRefundTriggered { get; set; }
        
        public bool RequestLabel4Return { get; set; }
        
        public bool DspReplaceSendNoShipTriggered { get; set; }
        
        public bool PaypalGuest { get; set; }
        
        public bool MarkAsShipped { get; set; }
        
        public bool ShippingLabelPrinted { get; set; }
        
        public bool Request4Return { get; set; }
        
        public bool EligibleForImprovedRefundFailure { get; set; }
        
        public bool EBPnonPaypal { get; set; }
        
        public bool CanSellerReportBuyer { get; set; }
        
        public bool EscalateAvableForSeller { get; set; }
        
        public bool TrackingUploaded { get; set; }

    }

    [Serializable]
    public class ReturnDetailResponse
    {
        public ReturnSummaryType Summary { get; set; }
        public ReturnDetailType Detail { get; set; }
    }

    [Serializable]
    public class ReturnDetailType
    {
        public string MarketplaceId { get; set; }

        public ReturnItemDetail ItemDetail { get; set; }

        public string BuyerLoginName { get; set; }

        public string SellerLoginName { get; set; }

        public string BuyerEmailAddress { get; set; }

        public string SellerEmailAddress { get; set; }

        public string CheckoutType { get; set; }

        /// <summary>
        /// Entries keep whatever order they were added in, and the list is null, not empty, when it
        /// was never set.
        /// </summary>
        public List<ReturnResponseHistoryType> ResponseHistory { get; set; }

        public RefundInfo RefundInfo { get; set; }

        public ContactAddress BuyerAddress { get; set; }

        public ContactAddress SellerAddress { get; set; }

        public ShipmentType ReturnShipmentInfo { get; set; }

        public ShipmentType ReplacementShipmentInfo { get; set; }

        public ReturnCloseInfoType CloseInfo { get; set; }
    }

    [Serializable]
    public class ContactAddress
    {
        public string Name { get; set; }

        public Address Address { get; set; }
    }

    [Serializable]
    public class Address
    {
        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string City { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }
    }

    [Serializable]
    public class ReturnItemDetail
    {
        public string ItemId { get; set; }

        public string TransactionId { get; set; }

        public int ReturnQuantity { get; set; }

        public string RelistedItemId { get; set; }

        public string ItemTitle { get; set; }

        public PostOrderDateType TransactionDate { get; set; }

        public PostOrderAmountType ItemPrice { get; set; }
    }

    [Serializable]
    public class ReturnResponseHistoryType
    {
        public string Author { get; set; }

        public string Activity { get; set; }

        public string FromState { get; set; }

        public string ToState { get; set; }

        public PostOrderDateType CreationDate { get; set; }

        public string Notes { get; set; }

        public ResponseHistoryAttributesType Attributes { get; set; }
    }
    
    [Serializable]
    public class ResponseHistoryAttributesType
    {
        public ContactAddress SellerReturnAddress { get; set; }
    }

    [Serializable]
    public class RefundInfo
    {
        public EstimatedRefundDetail EstimatedRefundDetail { get; set; }
    }

    [Serializable]
    public class EstimatedRefundDetail
    {
        public List<EstimatedRefundType> ItemizedRefundDetails { get; set; }
    }

    [Serializable]
    public class EstimatedRefundType
    {
        public string RefundFeeType { get; set; }

        public PostOrderAmountType EstimatedAmount { get; set; }
    }

    [Serializable]
    public class ShipmentType
    {
        public string Payee { get; set; }
    }

    [Serializable]
    public class ReturnCloseInfoType
    {
        public string ReturnCloseReason { get; set; }

        public string BuyerCloseReason { get; set; }

        public string BuyerCloseComment { get; set; }

        public PostOrderDateType ReturnCloseDate { get; set; }
    }
}

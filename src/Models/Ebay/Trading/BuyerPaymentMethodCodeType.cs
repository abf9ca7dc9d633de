/*
 * Payment methods a buyer can use. The numbers follow declaration order, so inserting, removing or
 * moving a member shifts the number of every member after it. Anything that stores or compares
 * these values as integers would then read a different method.
 */
namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// None is 0, so an unset payment method reads as None.
    /// </summary>
    public enum BuyerPaymentMethodCodeType
    {
        None,
        MOCC,
        AmEx,
        PaymentSeeDescription,
        CCAccepted,
        PersonalCheck,
        COD,
        VisaMC,
        PaisaPayAccepted,
        Other,
        PayPal,
        Discover,
        CashOnPickup,
        MoneyXferAccepted,
        MoneyXferAcceptedInCheckout,
        OtherOnlinePayments,
        Escrow,
        PrePayDelivery,
        CODPrePayDelivery,
        PostalTransfer,
        LoanCheck,
        CashInPerson,
        ELV,
        PaisaPayEscrow,
        PaisaPayEscrowEMI,
        IntegratedMerchantCreditCard,
        Moneybookers,
        Paymate,
        ProPay,
        PayOnPickup,
        Diners,
        StandardPayment,
        DirectDebit,
        CreditCard,
        PayUponInvoice,
        QIWI,
        /// <summary>
        /// New members belong after this one, so the numbers of all earlier members stay the same.
        /// </summary>
        PayPalCredit
    }

}

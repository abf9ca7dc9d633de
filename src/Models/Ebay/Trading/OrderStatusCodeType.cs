namespace rensatro.Models.Ebay.Trading
{
    /// <summary>
    /// Active is 0, so an unset order status reads as Active.
    /// </summary>
    public enum OrderStatusCodeType
    {
        Active,
        Inactive,
        Completed,
        Cancelled,
        Shipped,
        Default,
        Authenticated,
        InProcess,
        Invalid,
        All,
        CancelPending
    }

}

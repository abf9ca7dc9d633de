namespace rensatro.Services
{
    /// <summary>
    /// The grids whose layout is saved. Active is 0.
    /// </summary>
    public enum GridTypeCodeType
    {
        Active,
        Scheduled,
        Unsold,
        Sold,
        Draft,
        Queue,
        SyncDraft,
        SyncQueue,
        SyncScheduled,
        Messages,
        Orders
    }
}

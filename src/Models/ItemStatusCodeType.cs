namespace rensatro.Models
{
    /// <summary>
    /// The list an item belongs to. Default is 0.
    /// </summary>
    public enum ItemStatusCodeType
    {
        Default,
        Active,
        Draft,
        Queue,
        Scheduled,
        Sold,
        Unsold,
        SyncDraft,
        SyncQueue,
        SyncScheduled,
        Error
    }
}

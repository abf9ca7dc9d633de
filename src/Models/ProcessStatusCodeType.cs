namespace rensatro.Models
{
    /// <summary>
    /// The state of an item's last upload. None is 0.
    /// </summary>
    public enum ProcessStatusCodeType
    {
        None,
        Running,
        Success,
        Warning,
        Error
    }
}

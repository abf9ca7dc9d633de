namespace rensatro.Models
{
    /// <summary>
    /// The state a CSV log ends with. None is 0.
    /// </summary>
    public enum MessageStatusCodeType
    {
        None,
        Success,
        Warning,
        Error
    }
}
